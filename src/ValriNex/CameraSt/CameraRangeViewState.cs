/*
 * A camera state that moves the main camera each fixed step toward the CameraRangeView target,
 * blended by MainCamera.LerpPosition.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex.CameraSt {
	/// <summary>
	/// 可動域を使用した追従カメラTween
	/// </summary>
	public class CameraRangeViewState : CameraState {
		public CameraRangeViewState(MainCamera mc) : base(mc) {
		}

		public override void FixedUpdate() {
			mainCamera.position = CalcNextCameraPosition();
		}

		public override Vector3 CalcNextCameraPosition () {
			// プレイヤーが画面中央に来るようにカメラ位置を計算
			Vector3 r = mainCamera.rangeView.CalcTargettingCameraPosition();
			r = mainCamera.LerpPosition(mainCamera.position, r);
			
			return r;
		}
	}
}
