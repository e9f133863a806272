/*
 * Adds three debug buttons, each of which sets a state name on the AnimatorPlayer of child MoveObj
 * and then calls Play.
 */
using UnityEngine;
using Prirerex;

namespace Test {
	public class AnimTest : MonoBehaviour {
		private LabelGUI labelGUI1;
		private LabelGUI labelGUI2;
		
		private DebugGUI debugGUI;
		private AnimatorPlayer animatorPlayer;
		
		
		//--- Start
		void Start () {
			labelGUI1 = Util.FindAndGetComponent<LabelGUI>(gameObject, "LabelGUI1");
			labelGUI2 = Util.FindAndGetComponent<LabelGUI>(gameObject, "LabelGUI2");
			
			// DebugGUI is fetched here rather than added, so the scene is expected to hold one on
			// this object already.
			debugGUI = Util.GetComponent<DebugGUI>(gameObject);
			animatorPlayer = Util.FindAndGetComponent<AnimatorPlayer>(gameObject, "MoveObj");
			
			debugGUI.AddButton("UpAnim", () => {
				// All three buttons share one player, so playStateName has to be assigned again
				// before every Play call.
				animatorPlayer.playStateName = "UpAnim";
				animatorPlayer.Play();
			});
			debugGUI.AddButton("RightAnim", () => {
				animatorPlayer.playStateName = "SideAnim.RightAnim";
				animatorPlayer.Play();
			});
			debugGUI.AddButton("LeftAnim", () => {
				animatorPlayer.playStateName = "SideAnim.LeftAnim";
				animatorPlayer.Play();
			});
		}
	}
}
