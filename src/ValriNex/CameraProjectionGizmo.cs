/*
 * Draws, at this object's z, the area the path camera can see: a view rectangle at each path
 * point, plus corner polylines sampled along the path. It draws only in response to
 * CameraPathGizmo's onUpdateProperty event. Moving this object or calling Redraw only reserves a
 * path rebuild, and that rebuild then calls back here. OnEnable returns early when the path gizmo,
 * path or along-path camera cannot be found, and in that case nothing is subscribed or drawn.
 */
using UnityEngine;
using Pivot = UIWidget.Pivot;

namespace ValriNex {
	/// <summary>
	/// カメラの撮影範囲をに示す
	/// </summary>
	[ExecuteInEditMode]
	public class CameraProjectionGizmo : MonoBehaviour {
		private CameraPathGizmo cameraPathGizmo;
		private CameraPath cameraPath;
		private AlongPathCamera alongPathCamera;
		private LineDrawer lineDrawer;
		private Vector3 drawPosition;
				
		public Color color = Color.blue;
		
		void Awake() {
			GizmoUtil.SetEnable(this);
			
		}

		/// <summary>
		/// 有効時
		/// </summary>
		void OnEnable() {
			CameraPathGizmo cp = ActionUtil.FindCameraPathGizmo(gameObject);
			AlongPathCamera ac = ActionUtil.FindAlongPathCamera(gameObject);
			CameraPath c = ActionUtil.FindCameraPath(gameObject);
			if(cp == null || ac == null || c == null) {
				return;
			}
			
			if(lineDrawer == null) {
				lineDrawer = new LineDrawer(gameObject);
			}
			
			cameraPathGizmo = cp;
			cameraPath = c;
			alongPathCamera = ac;
			// Subscribes before reserving, so the reserved rebuild reaches this handler.
			cameraPathGizmo.onUpdateProperty += OnPathDrawerUpdateProperty;
			cameraPathGizmo.ReserveUpdateProperty();
		}

		/// <summary>
		/// 無効時
		/// </summary>
		void OnDisable() {
			if(cameraPathGizmo != null) {
				// Unsubscribes so a disabled gizmo is not redrawn by the path.
				cameraPathGizmo.onUpdateProperty -= OnPathDrawerUpdateProperty;	
			}
			cameraPathGizmo = null;
			alongPathCamera = null;
		}

		void Update() {
			// drawPosition is updated only inside the callback, so a move keeps reserving rebuilds
			// until the redraw has run.
			if((drawPosition - transform.position).sqrMagnitude > 0) {
				Redraw();
			}
			
			if(lineDrawer != null) {
				lineDrawer.Update();
			}
		}

		/// <summary>
		/// プロパティ更新主
		/// </summary>
		void OnPathDrawerUpdateProperty() {
			// Records the drawn position, so Update stops requesting redraws until this object
			// moves again.
			drawPosition = transform.position;
			
			lineDrawer.Clear();
			lineDrawer.worldCoordinate = true;
			// With no points, the lines are left cleared.
			if(cameraPathGizmo.cameraPathPointGizmo.Length <= 0) {
				lineDrawer.UpdateProperty();
				return;
			}

			foreach(CameraPathPointGizmo o in cameraPathGizmo.cameraPathPointGizmo) {
				DrawCameraPointRect(o.transform.position.x);
			}

			DrawPivotLine(Pivot.TopLeft);
			DrawPivotLine(Pivot.TopRight);
			DrawPivotLine(Pivot.BottomLeft);
			DrawPivotLine(Pivot.BottomRight);
			
			lineDrawer.color = color;
			lineDrawer.UpdateProperty();
			// Applies the lines right away instead of waiting for this object's next Update.
			lineDrawer.Update();
		}

		/// <summary>
		/// 再描画
		/// </summary>
		public void Redraw() {
			if(cameraPathGizmo == null) {
				return;	
			}
			
			cameraPathGizmo.ReserveUpdateProperty();
		}

		private void DrawPivotLine(Pivot pivot) {
			float maxX = cameraPath.cameraXMax;
			float z = transform.position.z;
			float minX = cameraPath.cameraXMin;
			float centerX;
			
			Vector3 currentP = cameraPath.CalcCameraViewMaxPoint(minX, pivot, z, alongPathCamera.camera3D);
			// Same sampling as the path outline, but every 5 units, because each sample is a full
			// frustum calculation.
			while(minX + 5f < maxX) {
				centerX = minX + 5f;
				Vector3 nextP = cameraPath.CalcCameraViewMaxPoint(centerX, pivot, z, alongPathCamera.camera3D);
				lineDrawer.AddLine(currentP, nextP);
				
				minX = centerX;
				currentP = nextP;
			}
			centerX = maxX;
			{
				Vector3 nextP = cameraPath.CalcCameraViewMaxPoint(centerX, pivot, z, alongPathCamera.camera3D);
				lineDrawer.AddLine(currentP, nextP);
			}
		}

		private void DrawCameraPointRect(float x) {		
			float z = transform.position.z;
			
			Vector3[] v = new Vector3[4];
			v[0] = cameraPath.CalcCameraViewMaxPoint(x, Pivot.TopLeft, z, alongPathCamera.camera3D);
			v[1] = cameraPath.CalcCameraViewMaxPoint(x, Pivot.TopRight, z, alongPathCamera.camera3D);
			v[2] = cameraPath.CalcCameraViewMaxPoint(x, Pivot.BottomRight, z, alongPathCamera.camera3D);
			v[3] = cameraPath.CalcCameraViewMaxPoint(x, Pivot.BottomLeft, z, alongPathCamera.camera3D);

			lineDrawer.AddLine(v[0], v[1]);
			lineDrawer.AddLine(v[1], v[2]);
			lineDrawer.AddLine(v[2], v[3]);
			lineDrawer.AddLine(v[3], v[0]);
		}
	}
}
