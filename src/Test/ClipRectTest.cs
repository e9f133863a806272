/*
 * Each frame, moves Pos2 to the result of LayoutUtil.ClampRect applied to Pos1's position with
 * bounds Vector2.zero and (4, 4), so dragging Pos1 in the scene shows the clamped point live.
 */
using UnityEngine;
using Prirerex;
using ValriNex;

namespace Test {
	public class ClipRectTest : MonoBehaviour {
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
			
			// All seven transforms are resolved once in Awake by child name, before Update first
			// reads them.
			box1 = Util.FindAndGetComponent<Transform>(gameObject, "Box1");
			box2 = Util.FindAndGetComponent<Transform>(gameObject, "Box2");
			box3 = Util.FindAndGetComponent<Transform>(gameObject, "Box3");
			box4 = Util.FindAndGetComponent<Transform>(gameObject, "Box4");
			pos1 = Util.FindAndGetComponent<Transform>(gameObject, "Pos1");
			pos2 = Util.FindAndGetComponent<Transform>(gameObject, "Pos2");
			posg = Util.FindAndGetComponent<Transform>(gameObject, "PosG");
		}
		
		void Update() {
			pos2.position = LayoutUtil.ClampRect(pos1.position, Vector2.zero, new Vector2(4.0f, 4.0f));
		}
	}
}
