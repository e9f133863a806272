/*
 * Draws the CameraPath corridor as lines: four corner polylines along x plus one rectangle for
 * each point. The path is rebuilt only when an update has been reserved, so many change reports in
 * a frame lead to one rebuild on the next Update. After each rebuild it raises onUpdateProperty,
 * which other gizmos use to redraw from the fresh point list.
 */
using UnityEngine;
using Pivot = UIWidget.Pivot;
using System;
using Prirerex;

namespace ValriNex {
	[RequireComponent(typeof(CameraPath))]
	[ExecuteInEditMode]
	public class CameraPathGizmo : MonoBehaviour {
		/// <summary>
		/// プロパティ更新時に呼ばれるイベント
		/// </summary>
		public event Action onUpdateProperty;

		/// <summary>
		/// カメラポイント
		/// </summary>
		public CameraPathPointGizmo[] cameraPathPointGizmo{ get; private set; }
		/// <summary>
		/// カメラポイント
		/// </summary>
		public CameraPath cameraPath{ get; private set; }

		void Awake() {
			GizmoUtil.SetEnable(this);
		}

		/// <summary>
		/// 有効時
		/// </summary>
		void OnEnable() {
			if(lineDrawer == null) {
				lineDrawer = new LineDrawer(gameObject);
			}

			// Enabling always schedules a full rebuild for the next Update.
			reserveUpdateProperty = true;
			
			cameraPath = Util.GetComponent<CameraPath>(gameObject, true);
			cameraPathPointGizmo = new CameraPathPointGizmo[0];
		}

		/// <summary>
		/// プロパティが更新されていたら更新する
		/// </summary>
		void Update() {
			if(reserveUpdateProperty == true) {
				UpdateProperty();
			}
			lineDrawer.Update();
		}

		/// <summary>
		/// プロパティ更新を予約する
		/// </summary>
		public void ReserveUpdateProperty() {
			reserveUpdateProperty = true;
		}

		/// <summary>
		/// プロパティ更新
		/// </summary>
		public void UpdateProperty() {
			// Refreshes the path first, so the points are sorted and the splines are current
			// before the corners are sampled below.
			cameraPath.UpdateProperty();
			
			// Listeners read this array, so it must be filled before onUpdateProperty is raised.
			cameraPathPointGizmo = gameObject.GetComponentsInChildren<CameraPathPointGizmo>(true);
			
			reserveUpdateProperty = false;
			
			// 描画の更新
			lineDrawer.Clear();
			lineDrawer.worldCoordinate = true;
			
			AddPathLine(Pivot.TopRight);
			AddPathLine(Pivot.TopLeft);
			AddPathLine(Pivot.BottomLeft);
			AddPathLine(Pivot.BottomRight);
			
			foreach(CameraPathPoint o in cameraPath.cameraPoints) {
				AddPointLine(o.transform.position.x);
			}
			
			lineDrawer.UpdateProperty();
			
			if(onUpdateProperty != null) {
				// Raised last, after lineDrawer has been rebuilt.
				onUpdateProperty();
			}
		}

		private LineDrawer lineDrawer;
		private bool reserveUpdateProperty = false;
		
		/// <summary>
		/// カメラ範囲を表す線
		/// </summary>
		private void AddPathLine(Pivot pivot) {
			float maxX = cameraPath.cameraXMax;
			float minX = cameraPath.cameraXMin;
			float centerX;
			
			Vector3 currentP = cameraPath.CalcPivotPosition(minX, pivot);
			// Samples the corner every 1 unit and closes the line at maxX. For example, from 0 to
			// 2.5 this gives the segments 0–1, 1–2 and 2–2.5.
			while(minX + 1f < maxX) {
				centerX = minX + 1f;
				Vector3 nextP = cameraPath.CalcPivotPosition(centerX, pivot);
				lineDrawer.AddLine(currentP, nextP);
				
				minX = centerX;
				currentP = nextP;
			}
			centerX = maxX;
			{
				Vector3 nextP = cameraPath.CalcPivotPosition(centerX, pivot);
				lineDrawer.AddLine(currentP, nextP);
			}
		}
		
		private void AddPointLine(float x) {
			// Outlines the rectangle at x through its four corners, in clockwise order from
			// top-left.
			lineDrawer.AddLine(cameraPath.CalcPivotPosition(x, Pivot.TopLeft), cameraPath.CalcPivotPosition(x, Pivot.TopRight));
			lineDrawer.AddLine(cameraPath.CalcPivotPosition(x, Pivot.TopRight), cameraPath.CalcPivotPosition(x, Pivot.BottomRight));
			lineDrawer.AddLine(cameraPath.CalcPivotPosition(x, Pivot.BottomRight), cameraPath.CalcPivotPosition(x, Pivot.BottomLeft));
			lineDrawer.AddLine(cameraPath.CalcPivotPosition(x, Pivot.BottomLeft), cameraPath.CalcPivotPosition(x, Pivot.TopLeft));
		}
	}
}
