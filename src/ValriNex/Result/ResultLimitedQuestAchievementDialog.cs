/*
 * Shows a result dialog with one event item's icon, name and count next to a present entry, and
 * runs a caller-supplied callback when OK is pressed. Awake caches the child widgets and wires the
 * OK button. MakeDialog instantiates the prefab, and Show then fills the widgets and opens the
 * dialog. The end callback runs at most once: OK clears it after calling it, and HideAndDestroy
 * clears it without calling it.
 */
using UnityEngine;
using System;
using Prirerex;

/// <summary>
/// リザルト時のイベントアイテム交易ダイアログ
/// </summary>
namespace ValriNex.Result
{
	public class ResultLimitedQuestAchievementDialog : MonoBehaviour {

		Dialog dialog;			// ダイアログ
		ItemInfoIcon itemInfoIcon;
		UILabel labelItemName;	// 名称
		UILabel labelItemNum;	// 個数
		ResultPresentItem presentItem;

		UIButton buttonOK;

		Action endAction;

		void Awake() {
			dialog = Util.GetComponent<Dialog>( gameObject );
			itemInfoIcon = Util.FindAndGetComponent<ItemInfoIcon>( gameObject, "LimitedQuestItem/ItemIcon" );
			labelItemName = Util.FindAndGetComponent<UILabel>( gameObject, "LimitedQuestItem/label" );
			labelItemNum = Util.FindAndGetComponent<UILabel>( gameObject, "LimitedQuestItem/count" );
			presentItem = Util.FindAndGetComponent<ResultPresentItem>( gameObject, "PresentItem" );
			buttonOK = Util.FindAndGetComponent<UIButton>( gameObject, "OKButton" );
			EventDelegate.Set( buttonOK.onClick, OnClickButtonOK );
		}

		#region Public

		public void Show( DialogParent dlgparent, Game.SoundMaker sound, ItemInfo item, int num, QuestPresentInfo present, Action endaction ) {

			HudSEPlayer.InitializeChildren( gameObject, sound );
			HudAnimatorEvent.InitializeChildren( gameObject, sound );

			itemInfoIcon.SetIcon( item );
			labelItemName.text = item.name;
			// The count gets an "x" prefix, so num 3 shows as "x3".
			labelItemNum.text = string.Format( "x{0}", num );

			presentItem.SetPresentInfo( present );

			// Stored only here; the OK handler reads it after the dialog is hidden.
			endAction = endaction;

			dialog.Show( dlgparent );
		}

		public void HideAndDestroy() {
			endAction = null;
			dialog.HideAndDestroy();
		}

		#endregion

		#region Events

		/// <summary>
		/// The callback is cleared right after it runs, so a second click cannot call it again.
		/// </summary>
		void OnClickButtonOK() {
			dialog.HideAndDestroy();

			if( endAction != null ) {
				endAction();
				endAction = null;
			}
		}

		#endregion

		#region Make

		public static ResultLimitedQuestAchievementDialog MakeDialog() {

			var prefab = Util.ResourceInstantiate<GameObject>( "ActionPart/Prefab/Dialog/Result/ResultLimitedQuestAchievementDialog" );
			return Util.GetComponent<ResultLimitedQuestAchievementDialog>( prefab );
		}

		#endregion
	}
}
