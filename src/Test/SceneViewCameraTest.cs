/*
 * Finds the named P1, P2, collider and label children and the DebugGUI at Start, then casts a 2D
 * ray every frame from P1 toward P2.
 */
using UnityEngine;
using ValriNex;
using Prirerex;

namespace Test
{
	public class SceneViewCameraTest : MonoBehaviour {
		LabelGUI labelGUI1;
		LabelGUI labelGUI2;
		DebugGUI debugGUI;
		public LayerMask layerMask;
		Transform p1;
		Transform p2;
		Transform duplicateCenter;
		BoxCollider2D collider1;
		BoxCollider2D collider2;

		// Use this for initialization
		void Start () {
			p1 = Util.FindAndGetComponent<Transform>( gameObject, "P1", true );
			p2 = Util.FindAndGetComponent<Transform>( gameObject, "P2", true );
			collider1 = Util.FindAndGetComponent<BoxCollider2D>( gameObject, "Collider1", true );
			collider2 = Util.FindAndGetComponent<BoxCollider2D>( gameObject, "Collider2", true );
			labelGUI1 = Util.FindAndGetComponent<LabelGUI>( gameObject, "LabelGUI1", true );
			labelGUI2 = Util.FindAndGetComponent<LabelGUI>( gameObject, "LabelGUI2", true );
			debugGUI = Util.GetComponent<DebugGUI>( gameObject, true );
		}

		// Update is called once per frame
		void Update () {
			// The direction is normalised, so the ray reaches 1000 units whatever the distance
			// between P1 and P2. The shift 1 << actionGroundLayer turns the layer index into a
			// one-bit mask, so only that layer is tested.
			RaycastHit2D hit = Physics2D.Raycast( p1.position, (p2.position-p1.position).normalized, 1000, (1<<ActionLayer.actionGroundLayer) );
		}
	}
}
