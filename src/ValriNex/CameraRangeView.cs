/*
 * Finds the camera position that puts two world points at fixed horizontal screen fractions: the
 * CameraViewRange anchor and a followed transform clamped to the range. The anchor's height is
 * placed at the range's vertical fraction. Until SetMoveTransform gives it a target, it returns
 * its own position.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex {
	public class CameraRangeView : MonoBehaviour {
		public CameraViewRange.AnchorMode anchorMode {
			get {
				return anchorRange.anchorMode;
			}
		}
		
		public Transform moveTransform;
		
		private Transform mTransform;
		private Vector3 mTransformOffset;
		private CameraViewRange anchorRange;
		private Camera mCamera3D;
		
		void Awake() {
			mTransform = transform;
			anchorRange = ActionUtil.FindCameraViewRange(gameObject);	
		}

		/// <summary>
		/// 移動するトランスフォームを設定する
		/// </summary>
		public void SetMoveTransform(Transform move, Vector3 offset) {
			Log.Assert(anchorRange != null, "DailyQuestAnchorRangeがnull");
			
			mTransformOffset = offset;
			moveTransform = move;
		}

		/// <summary>
		/// プレイヤーが画面センターに来るようなカメラの位置を計算
		/// </summary>
		public Vector3 CalcTargettingCameraPosition() {
			if(moveTransform == null) {
				return mTransform.position;
			}
			
			Vector3 iP = base.transform.worldToLocalMatrix.MultiplyPoint3x4(anchorRange.anchorTransform.position);
			Vector3 rP1 = iP;
			// Target plus offset, clamped to the range's x span, in camera-local space.
			Vector3 rP2 = base.transform.worldToLocalMatrix.MultiplyPoint3x4(anchorRange.ClampRangePosition(moveTransform.position + mTransformOffset));
								
			// Both points are treated at the target's depth.
			rP1.z = rP2.z;
			// Whichever point has the smaller x is mapped to horizontalOffset1.
			if(rP1.x > rP2.x) {
				Vector3 swap = rP1;
				rP1 = rP2;
				rP2 = swap;
			}
			
			// The x shift s that satisfies (x1 + s) / (x2 + s) = h1 / h2. For example, h = ±0.4,
			// x1 = -1 and x2 = 3 give s = -1, which places the points at -2 and 2.
			float scrollR = (anchorRange.horizontalOffset1 * rP2.x - anchorRange.horizontalOffset2 * rP1.x) / (anchorRange.horizontalOffset2 - anchorRange.horizontalOffset1);
			float h = Screen.width * anchorRange.horizontalOffset1;
			float f = Screen.height / (2f * Mathf.Tan(Mathf.Deg2Rad * camera3D.fieldOfView * 0.5f));
			// The depth at which x1 + s projects exactly h pixels from center is (x1 + s)·f / h.
			// This line is the change from the current depth to that depth.
			float z = (rP1.x + scrollR) * f / h - rP1.z;
			// The vertical shift that brings the anchor's local y to the centerY fraction of the
			// screen, measured at the pre-move depth rP1.z.
			float scrollY = (rP1.z * anchorRange.centerY * Screen.height - f * iP.y) / f;
							
			Vector3 cp = mTransform.position;
			cp.x -= scrollR;
			cp.y -= scrollY;
			cp.z -= z;
			
			return cp;
		}
		
		/// <summary>
		/// FPSカメラ
		/// </summary>
		public Camera camera3D {
			get {
				if(mCamera3D != null) {
					return mCamera3D;
				}
				
				mCamera3D = Util.GetCompontInChildren<Camera>(gameObject, true);
				
				return mCamera3D;
			}
		}	
	}
}
