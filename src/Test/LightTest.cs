/*
 * Adds two debug buttons that switch between children Action3DNormal and Action3DMobile,
 * activating one and deactivating the other; each child is looked up again on every press.
 */
using UnityEngine;
using ValriNex;
using Prirerex;

namespace Test {
    public class LightTest : MonoBehaviour {
		private DebugGUI debugGUI;
		
		void Awake() {
			debugGUI = gameObject.AddComponent<DebugGUI>();
			
			debugGUI.AddButton("Normal", () => {
				Util.Find(gameObject, "Action3DNormal").SetActive(true);
				Util.Find(gameObject, "Action3DMobile").SetActive(false);
			});
			debugGUI.AddButton("Mobile", () => {
				Util.Find(gameObject, "Action3DNormal").SetActive(false);
				Util.Find(gameObject, "Action3DMobile").SetActive(true);
			});
		}
	}
}
