/*
 * Holds the screen-fraction layout used by CameraRangeView, and clamps x to the span between the
 * child transforms Range1 and Range2.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex {
	/// <summary>
	/// UI上でカメラの移動する範囲を定める
	/// </summary>
	public class CameraViewRange : MonoBehaviour {
		public enum AnchorMode {
			LeftFixAnchor,
			RightFixAnchor,	
		}
	
		[Range(-0.5f, 0.5f)]
		public float centerY = 0f;

		[Range(-0.5f, 0.5f)]
		public float horizontalOffset1 = -0.4f;

		[Range(-0.5f, 0.5f)]
		public float horizontalOffset2 = 0.4f;
		
		public AnchorMode anchorMode = AnchorMode.RightFixAnchor;
		
		public Transform anchorTransform { get; private set; }

		public Transform rangeTransform1 { get; private set; }
		
		public Transform rangeTransform2 { get; private set; }

		void Awake() {
			// The child lookups happen in Awake, so ClampRangePosition and CameraRangeView must
			// not be used before it.
			anchorTransform = Util.FindAndGetComponent<Transform>(gameObject, "Anchor", true);
			rangeTransform1 = Util.FindAndGetComponent<Transform>(gameObject, "Range1", true);
			rangeTransform2 = Util.FindAndGetComponent<Transform>(gameObject, "Range2", true);
		}

		public Vector3 ClampRangePosition(Vector3 p) {
			float px = rangeTransform1.position.x;
			float ax = rangeTransform2.position.x;
			
			// Works whichever range child is further left. For example, 10 and 2 clamp into [2,
			// 10].
			p.x = Util.Clamp(p.x, Mathf.Min(px, ax), Mathf.Max(px, ax));
			
			return p;
		}
	}
}
