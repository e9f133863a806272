/*
 * Test ActionToolCamera whose InViewVolume ignores its arguments and returns the inspector-set
 * inViewVolumeFlg.
 */
using UnityEngine;
using ValriNex;
using Prirerex;

namespace Test {
	public class UruTestCamera : MonoBehaviour, ActionToolCamera {
		public bool inViewVolumeFlg = false;
		
		public bool InViewVolume(Vector3 p, float vx, float vy) {
			return inViewVolumeFlg;
		}
		
		public void StartAnimation(string type) {
		}
	}
}
