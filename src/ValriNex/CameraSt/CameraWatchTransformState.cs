using UnityEngine;

namespace ValriNex.CameraSt {
	/// <summary>
	/// Camera state that keeps the given transform at the centre of the screen
	/// </summary>
	public class CameraWatchTransformState : CameraWatchPositionState {
		public CameraWatchTransformState(MainCamera mc) : base(mc) {
		}

		public Transform targetTransform { get; set; }

		public override Vector3 CalcNextCameraPosition () {
			// The target is read each step, so a moving transform is followed; without one the
			// last position is kept as the target.
			if(targetTransform != null) {
				targetPosition = targetTransform.position;
			}
			return base.CalcNextCameraPosition();
		}
	}
}
