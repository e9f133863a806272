/*
 * Fleet HUD root that finds its camera, dialog parent, 2D effect parent, eye and eye skip under
 * fixed child names and exposes them as read-only properties.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex{
	public class HudFleetRoot : MonoBehaviour {

		// hudCamera
		public Camera hudCamera{ get; private set; }
		
		// dialogParent
		public DialogParent dialogParent{ get; private set; }
		
		// effectParent
		public EffectParent2D effectParent2D{ get; private set; }

		// Hudの目
		public HudEye eye{ get; private set; }

		// hudの目スキップ
		public HudEyeSkip eyeSkip{ get; private set; }

		/// <summary>
		/// Each lookup depends on the child names matching the prefab, and other code reading these
		/// properties before this Awake runs gets null.
		/// </summary>
		void Awake () {
			hudCamera = Util.FindAndGetComponent<Camera>(gameObject,"Camera");
			dialogParent = Util.FindAndGetComponent<DialogParent>(gameObject,"DialogParent");
			effectParent2D = Util.FindAndGetComponent<EffectParent2D>(gameObject,"EffectParent2D");
			eye = Util.FindAndGetComponent<HudEye>(gameObject,"Eye");
			eyeSkip = Util.FindAndGetComponent<HudEyeSkip>(gameObject,"EyeSkip");
		}

		public void Clear(){
		}
	}
}
