/*
 * A camera state that blends from the camera's position at activation to another state's live
 * target, then hands control to that state. SetCurrentTo must give it a next state before it runs.
 * FixedUpdate switches to that state once transitionDuration has elapsed in logic time.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex.CameraSt {
	public class CameraTransitionState : CameraState {
		public CameraState nextState { get; set; }
		public float transitionDuration { get; set; }

		private const float DefaultTransitionDuration = 0.4f;
		
		public CameraTransitionState(MainCamera mc) : base(mc) {
			transitionDuration = DefaultTransitionDuration;
		}

		public void SetCurrentTo(CameraState next) {
			// Passing this state as its own next state would keep it transitioning forever.
			Log.Assert(next != this, "loop");
			
			nextState = next;
			
			SetCurrent(null);
		}
		
		public override void OnActive(StateTransitionInfo info) {
			startPosition = mainCamera.position;
			startTime = Logic.logicTime.time;
		}

		public override void OnDeactive(StateTransitionInfo info) {
			// A custom duration lasts for only one transition, after which it falls back to the
			// default 0.4 s.
			transitionDuration = DefaultTransitionDuration;
		}

		public override void FixedUpdate() {
			mainCamera.position = CalcNextCameraPosition();
			if(Logic.logicTime.time - startTime >= transitionDuration) {
				// Called after the final position has been written, so the last blended frame is
				// still applied.
				nextState.SetCurrent(null);
			}
		}

		public override Vector3 CalcNextCameraPosition() {
			Vector3 r;

			if(transitionDuration > 0f) {
				float t = Util.Clamp((Logic.logicTime.time - startTime) / transitionDuration, 0f, 1f);	// 0~1の値をとる
			
				// The next state's target is recomputed every step, so the blend follows a moving
				// goal. At t = 1 the blend reaches that target exactly.
				r = LerpEaseIn.Calc(0f, 1f, t) * (nextState.CalcNextCameraPosition() - startPosition) + startPosition;
			} else {
				// A zero or negative duration snaps straight to the target, and FixedUpdate hands
				// over on the same step.
				r = nextState.CalcNextCameraPosition();
			}
			
			return r;
		}

		private UnityEngine.Vector3 startPosition;
		private float startTime;
	}
}
