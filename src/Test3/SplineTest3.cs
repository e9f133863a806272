/*
 * Declares a component whose Awake method is empty.
 */
using UnityEngine;

namespace Test3 {
    public class SplineTest3 : MonoBehaviour {
		void Awake() {
		}
	}
}
