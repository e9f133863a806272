/*
 * Keeps one dialog camera alive across scenes. The first instance to wake becomes firstCamera and
 * caches its cameras, and any later duplicate removes itself. Destroy removes the kept camera, and
 * Restore instantiates it from resources when none remains.
 */
using UnityEngine;

namespace Game {
	public class DialogCamera : MonoBehaviour {

		public static DialogCamera firstCamera { get; private set; }

		static Camera _camera { get; set; }
		static UICamera ui_camera {get; set; }
	

		void Awake(){
			if (firstCamera == null)
			{
				firstCamera = this;
				_camera = gameObject.GetComponent<Camera> ();
				ui_camera = gameObject.GetComponent<UICamera> ();

			}
			else
			{
				// Deactivating first stops the duplicate from acting during the frame before the
				// deferred Destroy takes effect.
				gameObject.SetActive(false);
				Destroy( gameObject );

			}

		}
		public static void Destroy(){
			if (firstCamera != null)
			DestroyObject(firstCamera.gameObject);

		}

		public static void Restore(){
			if (firstCamera == null){
				GameObject clone = Prirerex.Util.ResourceInstantiate<GameObject>("UI/Camera/DialogCamera",true);
				clone.name = "DialogCamera";
				firstCamera = clone.GetComponent<DialogCamera>();
				DontDestroyOnLoad( clone );
			}
		}
	}
}
