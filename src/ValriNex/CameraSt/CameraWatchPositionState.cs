/*
 * A camera state that keeps targetPosition at the follow-area point. The follow area supplies x
 * and y, and the path's left or right rectangle edge supplies z. The result is blended by
 * LerpPosition and then clamped into the path corridor.
 */
using UnityEngine;
using Pivot = UIWidget.Pivot;

namespace ValriNex.CameraSt {
	/// <summary>
	/// 指定位置を画面の中心に保ち続けるカメラステート
	/// </summary>
	public class CameraWatchPositionState : CameraState {
		public CameraWatchPositionState(MainCamera mc) : base(mc) {
		}

		public Vector3 targetPosition { get; set; }

		public override void FixedUpdate () {
			mainCamera.position = CalcNextCameraPosition();
		}

		public override Vector3 CalcNextCameraPosition () {
			Vector3 targettingPosition = mainCamera.cameraFollowArea.CalcTargettingCameraPosition(targetPosition);
			
			Vector3 cp;
			if(mainCamera.cameraZoom == true) {
				// Zoom selects the right pivot's z and the normal view the left pivot's z, both
				// taken at the targeted x.
				cp = cameraPath.CalcPositionFromXPivot(targettingPosition.x, Pivot.Right);
			} else {
				cp = cameraPath.CalcPositionFromXPivot(targettingPosition.x, Pivot.Left);
			}
			
			targettingPosition.z = cp.z;
			
			return cameraPath.ClampPosition(mainCamera.LerpPosition(mainCamera.position, targettingPosition));
		}
	}
}
