/*
 * Shows a character image as a quest-start dialog and then closes itself: after the show animation
 * ends it waits waitTime1 seconds and hides, and DialogHideOnTouch can also close it on touch.
 * Dialog calls OnDialogShowAnimationEnd and OnDialogRemoved. The action given to Show runs on
 * removal unless HideAndDestroy was called directly, because that clears it first.
 */
using UnityEngine;
using System;
using Prirerex;

namespace ValriNex{
	[RequireComponent(typeof(Dialog))]
	public class HudGachaQuestStartDialog : MonoBehaviour {

		Dialog dialog;
		WaitTimerSecond waitTimer;
		[Header("ダイアログ表示アニメーション終了後の非表示までの待機時間")]
		public float waitTime1 = 3;

		Action               endAction;
		CharacterImage       characterImage;
		CharacterDataMaker   dataMaker;
		
		void Awake () {
			waitTimer            = new WaitTimerSecond();
			dialog               = Util.GetComponent<Dialog>(gameObject);
			characterImage       = Util.GetCompontInChildren<CharacterImage>(gameObject,true);
			
			DialogHideOnTouch dht = gameObject.AddComponent<DialogHideOnTouch>();
			dht.waitShowAnimationEnd = true;
			dht.touchWaitTime = 0.5f;
		}
	
		/// <summary>
		/// Cancels a pending wait so its callback does not fire after this dialog is gone.
		/// </summary>
		void OnDestroy () {
			if(waitTimer != null){
				waitTimer.Clear();
			}
		}

		public void Show(DialogParent dialogparent,CharacterDataMaker maker,PrayerInfo prayer,Action action){
			endAction = action;

			dataMaker          = maker;
			gameObject.SetLayerRecursive(dialogparent.gameObject.layer);

			characterImage.gameObject.SetActive(true);
			characterImage.SetPrayerImage(dataMaker,prayer);
			
			dialog.Show(dialogparent);
		}
		
		// Dialog.showAnimation の最後に呼ばれる
		void OnDialogShowAnimationEnd(){
			// Clearing before Start makes a repeated animation end restart the wait rather than
			// add a second one.
			waitTimer.Clear();
			waitTimer.Start(waitTime1,delegate(int _n2) {
				dialog.HideAndDestroy();
			});
		}
		
		// Dialog.HideAndDestroy の最後に呼ばれる
		void OnDialogRemoved(){
			if(endAction != null){
				endAction();
			}
		}

		public void HideAndDestroy(){
			endAction = null;
			dialog.HideAndDestroy();
		}

		public static HudGachaQuestStartDialog MakeDialog(){
			GameObject goResource = Util.ResourceInstantiate<GameObject>("ActionPart/Prefab/Dialog/Gacha/GachaQuestStartDialog");
			HudGachaQuestStartDialog hud = Util.GetComponent<HudGachaQuestStartDialog>(goResource);
			return hud;
		}
	}
}
