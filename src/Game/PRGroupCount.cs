/*
 * Shows progress for one group as completed over total, with the special count added when there is
 * one.
 */
using UnityEngine;

namespace Game {
	public class PRGroupCount : MonoBehaviour {

		private UILabel label;
		private int mGroup;

		private void Awake() {
			label = Prirerex.Util.FindAndGetComponent<UILabel>(gameObject, "label");
		}

		public void SetGroup(int g) {
			group = g;
		}

		public void SetCount(PRPage page, PRRelationData data) {
			// The group comes from the page type, not from the group property set through
			// SetGroup.
			int g = PRTypeUtil.TypeToGroup(page.pageType);
			int totalcount       = page.pageFG.GetMatchBoxCount(g);
			int specialcount     = page.pageFG.GetMatchSpecialBoxCount(g);
			int completedcount   = page.pageFG.GetCompleteMatchBoxCount(data, g);


			if(specialcount > 0) {
				// For example, 3 completed, 10 total and 2 special give "3/10人+2人". With 0 special
				// it gives "3/10人".
				label.text = string.Format("{0}/{1}人+{2}人", completedcount, totalcount, specialcount);
			}
			else {
				label.text = string.Format("{0}/{1}人", completedcount, totalcount);
			}

		}

		public int group {
			get;
			private set;
		}
	}
}
