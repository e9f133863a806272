/*
 * Empty component that PRPage finds among its children as the page background.
 */
using UnityEngine;

namespace Game {
	public class PRPageBG : MonoBehaviour {
		private void Awake() {
		}
	}
}
