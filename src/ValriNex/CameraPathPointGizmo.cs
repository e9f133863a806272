/*
 * Polls its CameraPathPoint each frame for changes to position, size, pivot or break flag. On any
 * change it asks the parent CameraPathGizmo to rebuild on its next Update. It also reserves a
 * rebuild when it first finds the parent and when it is disabled, so adding or removing a point
 * redraws the path.
 */
using UnityEngine;
using Pivot = UIWidget.Pivot;
using Prirerex;

namespace ValriNex {
	/// <summary>
	/// カメラポイント
	/// </summary>
	[RequireComponent(typeof(CameraPathPoint))]
	[ExecuteInEditMode]
	public class CameraPathPointGizmo : MonoBehaviour {
		private Vector3 oldPosition;
		private Pivot oldPivot;
		private Vector2 oldSize;
		/// <summary>
		/// Tracks breakFlg.
		/// </summary>
		private bool oldPartition;
		
		private CameraPathPoint mCameraPoint = null;
		public CameraPathPoint cameraPoint {
			get {
				if(mCameraPoint != null) {
					return mCameraPoint;
				}
				
				mCameraPoint = Util.GetComponent<CameraPathPoint>(gameObject, true);
				
				return mCameraPoint;
			}
		}
		
		private CameraPathGizmo cameraPathGizmo = null;

		/// <summary>
		/// ポイントを取得する
		/// </summary>
		public Vector3 GetPoint(Pivot pivot) {
			return cameraPoint.GetPoint(pivot);
		}

		void Awake() {
			GizmoUtil.SetEnable(this);
		}

		/// <summary>
		/// 無効時
		/// </summary>
		void OnDisable() {
			if(cameraPathGizmo != null) {
				// Dropping the reference makes the next Update look up the parent again, which
				// reserves another rebuild.
				cameraPathGizmo.ReserveUpdateProperty();
				cameraPathGizmo = null;
			}
		}
		
		void Update() {
			if(cameraPathGizmo == null) {
				cameraPathGizmo = Util.GetComponentFromParent<CameraPathGizmo>(gameObject, false);
				if(cameraPathGizmo != null) {
					cameraPathGizmo.ReserveUpdateProperty();
				}
				// The first frame after lookup only reserves a rebuild. The change checks start on
				// the next frame, when the old values may still differ and trigger one more
				// reservation.
				return;
			}
			
			bool f = false;
			
			// Any nonzero movement counts.
			if((oldPosition - transform.position).sqrMagnitude > 0) {
				oldPosition = transform.position;
				f = true;
			}
			
			if(cameraPoint.size != oldSize) {
				oldSize = cameraPoint.size;
				f = true;
			}
			
			if(cameraPoint.pivot != oldPivot) {
				oldPivot = cameraPoint.pivot;
				f = true;
			}
			
			if(cameraPoint.breakFlg != oldPartition) {
				oldPartition = cameraPoint.breakFlg;
				f = true;
			}
			
			if(f == true) {
				cameraPathGizmo.ReserveUpdateProperty();
			}
		}
	}
}
