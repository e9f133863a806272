/*
 * Each frame, places Pos2 at LayoutUtil.ClipTetragon of Pos1's position against the quadrilateral
 * whose corners are Box1 to Box4, so moving Pos1 or any box in the scene shows the result
 * immediately.
 */
using UnityEngine;
using Prirerex;
using ValriNex;

namespace Test {
	public class ClipTetragonTest : MonoBehaviour {
		private DebugGUI debugGUI;
		
		private Transform box1;
		private Transform box2;
		private Transform box3;
		private Transform box4;
		private Transform pos1;
		private Transform pos2;
		private Transform posg;
		
		void Awake() {
			debugGUI = gameObject.AddComponent<DebugGUI>();
			
			box1 = Util.FindAndGetComponent<Transform>(gameObject, "Box1");
			box2 = Util.FindAndGetComponent<Transform>(gameObject, "Box2");
			box3 = Util.FindAndGetComponent<Transform>(gameObject, "Box3");
			box4 = Util.FindAndGetComponent<Transform>(gameObject, "Box4");
			pos1 = Util.FindAndGetComponent<Transform>(gameObject, "Pos1");
			pos2 = Util.FindAndGetComponent<Transform>(gameObject, "Pos2");
			posg = Util.FindAndGetComponent<Transform>(gameObject, "PosG");
		}
		
		void Update() {
			// Corners are passed in Box1, Box2, Box3, Box4 order and re-read every frame, so
			// moving a box reshapes the tetragon at once.
			pos2.position = LayoutUtil.ClipTetragon(pos1.position, box1.position, box2.position, box3.position, box4.position);
		}
	}
}
