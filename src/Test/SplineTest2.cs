/*
 * Assigns interpolators to four curve drawers found by child name so that their lines start
 * drawing. DrawV11 and DrawV12 compare SplineInterpolationS with SplineInterpolation on y-of-x
 * curves, and DrawV21 and DrawV22 make the same comparison with separate x and y interpolators.
 */
using UnityEngine;
using Prirerex;
using ValriNex;

namespace Test {
    public class SplineTest2 : MonoBehaviour {
		private LabelGUI labelGUI1;
		private LabelGUI labelGUI2;
		
		private InterpolationDrawV1 drawV11;
		private InterpolationDrawV1 drawV12;
		private InterpolationDrawV2 drawV21;
		private InterpolationDrawV2 drawV22;
		
		private DebugGUI debugGUI;
		
		
		void Start() {
			drawV11 = Util.FindAndGetComponent<InterpolationDrawV1>(gameObject, "DrawV11");
			drawV12 = Util.FindAndGetComponent<InterpolationDrawV1>(gameObject, "DrawV12");
			drawV21 = Util.FindAndGetComponent<InterpolationDrawV2>(gameObject, "DrawV21");
			drawV22 = Util.FindAndGetComponent<InterpolationDrawV2>(gameObject, "DrawV22");
			
			// The drawers return early from Update until these are set, so nothing is drawn before
			// this Start runs.
			drawV11.splineInterpolation = new SplineInterpolationS();
			drawV12.splineInterpolation = new SplineInterpolation();
			drawV21.splineInterpolationX = new SplineInterpolationS();
			drawV21.splineInterpolationY = new SplineInterpolationS();
			drawV22.splineInterpolationX = new SplineInterpolation();
			drawV22.splineInterpolationY = new SplineInterpolation();
			
			labelGUI1 = Util.FindAndGetComponent<LabelGUI>(gameObject, "LabelGUI1");
			labelGUI2 = Util.FindAndGetComponent<LabelGUI>(gameObject, "LabelGUI2");
			
			debugGUI = Util.GetComponent<DebugGUI>(gameObject);
			debugGUI.AddButton("Draw", null);
		}
	}
}
