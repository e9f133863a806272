/*
 * Episode title dialog showing the prayer and episode names. When OnDialogHideAnimationEnd is
 * called, it runs the stored end action. HideAndDestroy clears that action first, so closing
 * through it skips the callback.
 */
using UnityEngine;
using Prirerex;

namespace Game
{
	//--------------------------
	public class SkitEpisodeTitleDialog : MonoBehaviour
	{
		private Dialog dialog;
		private DialogHideOnTouch hideOnTouch;
		private System.Action endAction;
		
	    //--------------------------
		private void Awake()
		{
			dialog = Util.GetComponent<Dialog>(gameObject, true);
		}
		
	    //--------------------------
		private void OnDialogHideAnimationEnd()
		{
			// Not cleared after running, so the action runs on every call while it is set.
			if( endAction != null )
			{
				endAction();
			}
		}

	    //--------------------------
		public void Show(DialogParent dialogparent, string title, string prayername, System.Action endaction)
		{
			// Labels are looked up on each Show, and both must exist.
			Util.FindAndGetComponent<UILabel>(gameObject, "LabelPrayerName", true).text = prayername;
			Util.FindAndGetComponent<UILabel>(gameObject, "LabelEpisodeName", true).text = title;
			endAction = endaction;
			
			dialog.Show(dialogparent);
		}

	    //--------------------------
		public void HideAndDestroy()
		{
			endAction = null;
			// Tolerates a missing Dialog component rather than throwing.
			if( dialog != null )
			{
				dialog.HideAndDestroy();
			}
		}

	    //--------------------------
		public static SkitEpisodeTitleDialog MakeDialog()
		{
			GameObject go = Util.ResourceInstantiate<GameObject>("PrayerRelation/EpisodeTitleDialog", true);
			return Util.GetComponent<SkitEpisodeTitleDialog>(go, true);
		}
	}
}
