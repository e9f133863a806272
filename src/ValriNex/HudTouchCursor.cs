/*
 * Follows a finger on the HUD and moves a marker to the touch point. Press and drag events from a
 * collider child update the touch state, the screen position and the marker position through the
 * HUD camera. On each change between touching and not touching, the marker fades, the particles
 * turn on or off and onPress fires. Moves while touching fire onDrag. touch3DPosition maps the
 * last screen position into the world through a separate 3D camera.
 */
using UnityEngine;
using System;
using Game;
using Prirerex;

namespace ValriNex
{
	public class HudTouchCursor : MonoBehaviour
	{
		// event 指が置かれた/離れた
		public event Action<bool> onPress;

		public event Action onDrag;

		// private
		Transform moveTransform;
		Camera hudCamera;
		Camera camera3D;
		FadeSetActive fadeSetActive;

		ParticleSystem[] particleSystemArray;
		
		// public
		public bool isTouch { get; private set; }
		public Vector2 touchScreenPosition { get; private set; }
		public Vector3 touch3DPosition {
			get {
				if( camera3D == null ) return Vector3.zero;
				Vector3 pos = touchScreenPosition;
				// The depth is set to the negative of the camera's z. For an unrotated camera at z
				// = -10, the depth is 10 and the point lands on the z = 0 plane.
				pos.z = -camera3D.transform.position.z;
				return camera3D.ScreenToWorldPoint( pos );
			}
		}

		// Initialize
		void Awake() {
			moveTransform = Util.Find(gameObject,"Move").transform;
			var go = Util.Find(gameObject,"Collider");
			var listener = UIEventListener.Get(go);
			listener.onPress += OnColliderPress;
			listener.onDrag += OnColliderDrag;

			fadeSetActive = Util.AddComponentIfNotExist<FadeSetActive>( moveTransform.gameObject );
			fadeSetActive.duration = 1.0f;
			
			particleSystemArray = gameObject.GetComponentsInChildren<ParticleSystem>();
		}

		void Start() {
			// The marker starts hidden until the first press.
			fadeSetActive.SetActive( false );
		}
		
		// Public

		public void SetHudCamera( Camera hudcamera ) {
			hudCamera = hudcamera;
		}

		public void SetCamera3D( Camera camera3d ) {
			camera3D = camera3d;
		}
		
		// Event

		public void OnColliderPress( GameObject go, bool flg ) {
			UpdateMoveTransform( flg, UICamera.lastEventPosition );
		}

		public void OnColliderDrag( GameObject go, Vector2 delta ) {
			// A drag always counts as touching, so it reports onDrag, or onPress(true) if no press
			// was seen before.
			UpdateMoveTransform( true, UICamera.lastEventPosition );
		}

		// Private
		void UpdateMoveTransform( bool flg, Vector2 screenpos ) {
			// Until SetHudCamera is called, every event is dropped and isTouch keeps its old
			// value.
			if( hudCamera == null ) return;
			bool oldIsTouch = isTouch;
			
			isTouch = flg;
			touchScreenPosition = screenpos;
			if( flg ) {
				moveTransform.position = hudCamera.ScreenToWorldPoint( screenpos );
			}
			
			// onPress fires only on transitions. A repeated press or drag with the same state
			// fires onDrag instead.
			if( oldIsTouch != isTouch ) {
				fadeSetActive.SetActive( flg );
				Array.ForEach( particleSystemArray, (_p)=>{
					_p.enableEmission = flg;
				});
				if( onPress != null ) {
					onPress( flg );
				}
			}
			else if( isTouch ) {
				if( onDrag != null ) {
					onDrag();
				}
			}
		}
	}
}
