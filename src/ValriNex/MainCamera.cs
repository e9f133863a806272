using UnityEngine;
using Prirerex;
using ValriNex.CameraSt;

namespace ValriNex {
	/// <summary>
	/// The action part's camera. The current camera state places it along the camera path on each
	/// physics step; the To* methods change the state through a short transition.
	/// </summary>
	public class MainCamera : MonoBehaviour, ActionToolCamera {
		/// <summary>
		/// Fraction of the remaining distance the camera covers on each physics step while it
		/// follows a target.
		/// </summary>
		[Range(0f, 1f)]
		public float followLerp = 0.1f;

		private StateRootNode stateRoot;
		private CameraAnimation cameraAnimation;

		void Awake() {
			cameraPath = ActionUtil.FindCameraPath(gameObject);
			cameraFollowArea = Util.GetComponent<CameraFollowArea>(gameObject, true);
			rangeView = Util.GetComponent<CameraRangeView>(gameObject, true);
			cameraAnimation = Util.GetCompontInChildren<CameraAnimation>(gameObject, false);

			transitionState = new CameraTransitionState(this);
			fixedPositionState = new CameraFixedPositionState(this);
			watchPositionState = new CameraWatchPositionState(this);
			watchTransformState = new CameraWatchTransformState(this);
			rangeViewState = new CameraRangeViewState(this);

			stateRoot = new StateRootNode();
			stateRoot.AddChildNode(transitionState);
			stateRoot.AddChildNode(fixedPositionState);
			stateRoot.AddChildNode(watchPositionState);
			stateRoot.AddChildNode(watchTransformState);
			stateRoot.AddChildNode(rangeViewState);

			Clear();
		}

		void FixedUpdate() {
			CameraState state = stateRoot.currentState as CameraState;
			if(state != null) {
				state.FixedUpdate();
			}
		}

		/// <summary>
		/// Stops following: the camera stays where it is, unzoomed, with no target.
		/// </summary>
		public void Clear() {
			cameraZoom = false;
			watchTransformState.targetTransform = null;
			fixedPositionState.SetCameraPosition(position);
			fixedPositionState.SetCurrent(null);
		}

		//
		// State
		//

		public CameraTransitionState transitionState { get; private set; }
		public CameraFixedPositionState fixedPositionState { get; private set; }
		public CameraWatchPositionState watchPositionState { get; private set; }
		public CameraWatchTransformState watchTransformState { get; private set; }
		public CameraRangeViewState rangeViewState { get; private set; }

		/// <summary>
		/// Moves to the fixed position; a negative duration keeps the default transition time.
		/// </summary>
		public void ToFixedPoint(float duration) {
			TransitionTo(fixedPositionState, duration);
		}

		/// <summary>
		/// Follows watchTransformState.targetTransform; a negative duration keeps the default
		/// transition time.
		/// </summary>
		public void ToWatchTransform(float duration) {
			TransitionTo(watchTransformState, duration);
		}

		/// <summary>
		/// Centres watchPositionState.targetPosition.
		/// </summary>
		public void ToWatchPosition() {
			TransitionTo(watchPositionState, -1f);
		}

		/// <summary>
		/// Keeps the range view's moving target on screen.
		/// </summary>
		public void ToRangeView() {
			TransitionTo(rangeViewState, -1f);
		}

		private void TransitionTo(CameraState next, float duration) {
			if(duration >= 0f) {
				transitionState.transitionDuration = duration;
			}
			transitionState.SetCurrentTo(next);
		}

		//
		// Utility
		//

		public Vector3 position {
			get { return transform.position; }
			set { transform.position = value; }
		}

		/// <summary>
		/// Whether zoomed. While zoomed the camera takes the depth of the path's right pivot.
		/// </summary>
		public bool cameraZoom { get; set; }

		public CameraPath cameraPath { get; private set; }

		public CameraFollowArea cameraFollowArea { get; private set; }

		public CameraRangeView rangeView { get; private set; }

		/// <summary>
		/// FPS camera
		/// </summary>
		public Camera camera3D {
			get { return rangeView.camera3D; }
		}

		/// <summary>
		/// Moves from toward to by followLerp of the distance between them.
		/// </summary>
		public Vector3 LerpPosition(Vector3 from, Vector3 to) {
			return Vector3.Lerp(from, to, followLerp);
		}

		/// <summary>
		/// Ratio of the camera position
		/// </summary>
		public float GetCameraPositionRatio() {
			return GetPositionRatio(position);
		}

		/// <summary>
		/// 0 at the path's left end and 1 at its right end; not clamped.
		/// </summary>
		public float GetPositionRatio(Vector3 pos) {
			return (pos.x - cameraPath.cameraXMin) / cameraPath.cameraXLength;
		}

		#region ActionToolCamera
		public bool InViewVolume(Vector3 p, float vx, float vy) {
			// Points behind the camera are never in view.
			Vector3 v = camera3D.WorldToViewportPoint(p);
			return v.z > 0f &&
				v.x >= -vx && v.x <= 1f + vx &&
				v.y >= -vy && v.y <= 1f + vy;
		}

		public void StartAnimation(string type) {
			if(cameraAnimation == null) {
				Log.Warning("CameraAnimationが無い type:{0}", type);
				return;
			}
			cameraAnimation.StartAnimation(type);
		}
		#endregion
	}
}
