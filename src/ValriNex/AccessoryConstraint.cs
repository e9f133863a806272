/*
 * Makes this object copy, every frame, the world position of a named object found under a figure
 * root, with its Rigidbody2D made kinematic. The target stays null, and the object stays put,
 * until SetConstraint finds a match for objectName.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex {
	/** Accessory.prefab内で体の動きに依存して移動するオブジェクトのための楔クラス */
	[RequireComponent(typeof(Rigidbody2D))]
	public class AccessoryConstraint : MonoBehaviour {
		/** 接続する対象のオブジェクトを指定する */
		[Header("接続先のGameObjectの名前")]
		public string			objectName = string.Empty;
		public GameObject		goPosition;
		private bool			isInitialized;

		private void Initialize() {
			if (isInitialized) return;
			// Any goPosition assigned in the inspector is cleared here on first initialization.
			goPosition = null;
			rigidbody2D.isKinematic = true;
			isInitialized = true;
		}

		/** @override */
		void Awake() {
			Initialize();
		}

		/** 接続の楔をつなげる */
		public void SetConstraint(GameObject figureroot) {
			// Called here too, so a call that arrives before Awake initializes first and does not
			// have its target cleared afterwards.
			Initialize();
			if (string.IsNullOrEmpty(objectName)) {
				Log.Warning("ConstraintObjectNameが指定されていません。{0}", Util.GetHierarchyPath(gameObject));
				return;
			}
			GameObject c = Util.Find(figureroot, objectName, false);
			if (c == null) {
				Log.Warning("{0}に対応するオブジェクトが見つかりません。{1}", objectName,  Util.GetHierarchyPath(gameObject));
				return;
			}
			goPosition = c;
		}

		/** @override */
		void Update() {
			if (goPosition != null) {
				// Only position is copied; rotation and scale are left as they are.
				transform.position = goPosition.transform.position;
			}
		}
	}
}
