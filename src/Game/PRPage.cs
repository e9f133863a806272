/*
 * A page that caches its foreground and background child components in Awake and holds a page
 * type. PageDuplicate clones the page and copies that type over.
 */
using UnityEngine;

namespace Game {
	public class PRPage : MonoBehaviour {
		private void Awake() {
			pageFG = Prirerex.Util.GetCompontInChildren<PRPageFG>(gameObject, true);
			pageBG = Prirerex.Util.GetCompontInChildren<PRPageBG>(gameObject, true);
		}

		public PRPage PageDuplicate() {
			var obj = Prirerex.Util.GetComponent<PRPage>(Instantiate(gameObject) as GameObject);
			// The type lives in an auto-property that Unity does not serialize, so Instantiate
			// leaves it at its default. It has to be copied by hand.
			obj.pageType = pageType;
			return obj;
		}

		public void SetPageType(PRPageType pagetype) {
			pageType = pagetype;
		}

		public PRPageType pageType {
			get;
			private set;
		}
		public PRPageBG pageBG {
			get;
			private set;
		}
		public PRPageFG pageFG {
			get;
			private set;
		}
	}
}
