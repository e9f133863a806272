/*
 * Shows the boss quest end dialog, then hides and destroys it after 3 s and runs the given action.
 * Hide clears the timer first, so closing early does not run the action. OnDestroy clears the
 * timer so the pending close is dropped along with the object.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex
{
	/// <summary>
	/// 一定時間経過後に自動的にダイアログが非表示になる
	/// </summary>
	[RequireComponent (typeof(Dialog))]
	public class _HudBossQuestEndDialog : MonoBehaviour
	{
		
		private Dialog dialog = null;

		WaitTimerSecond waitTimer;

		void Awake () {
			waitTimer = new WaitTimerSecond ();
			dialog = Util.GetComponent<Dialog>(gameObject);
		}

		void OnDestroy () {
			if(waitTimer != null){
				waitTimer.Clear();
			}
		}
		
		public void Show(DialogParent dlgparent, System.Action action){
			// Clearing first cancels a close still pending from an earlier Show.
			waitTimer.Clear ();
			waitTimer.Start(3, (int _n) => {
				dialog.HideAndDestroy();
				if(action != null){
					action();
				}
			});
			dialog.Show(dlgparent);
		}

		public void Hide() {
			waitTimer.Clear();
			dialog.HideAndDestroy();
		}

		/// <summary>
		/// プレハブダイアログを作る
		/// </summary>
		/// <returns>The dialog.</returns>
		public static _HudBossQuestEndDialog MakeDialog () {

			var go = Util.ResourceInstantiate<GameObject>( "ActionPart/Prefab/Dialog/Quest/BossQuestEndDialog");

			return Util.GetComponent<_HudBossQuestEndDialog>(go);
		}	
	}
}
