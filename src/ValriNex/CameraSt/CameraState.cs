/*
 * Base for camera states. Each state holds its MainCamera, writes the camera position in
 * FixedUpdate, and exposes CalcNextCameraPosition so that other states can read where it would
 * move the camera.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex.CameraSt {
	/// <summary>
	/// カメラステートの共通クラス
	/// </summary>
	public abstract class CameraState : StateNode {
		public MainCamera mainCamera {
			get;
			private set;
		}

		public CameraPath cameraPath {
			get {
				return mainCamera.cameraPath;
			}
		}

		public CameraFollowArea cameraFollowArea {
			get {
				return mainCamera.cameraFollowArea;
			}
		}

		public CameraState(MainCamera mc) {
			mainCamera = mc;
		}

		public abstract void FixedUpdate();
		public abstract Vector3 CalcNextCameraPosition();
	}
}
