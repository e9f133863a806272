/*
 * Shows a remaining-time notice as a Dialog. The message template is filled with the seconds left
 * and written to both the main label and the shadow label. The stored callback runs when the
 * dialog is removed, unless HideAndDestroy cleared it first.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Game;
using Prirerex;

namespace ValriNex
{
	[RequireComponent(typeof(Dialog))]
	public class HudRemainTimeDialog : MonoBehaviour
	{
		Dialog dialog;
		Action endAction;
		
		UILabel labelMessage;
		UILabel labelShadow;
		
		/// <summary>
		/// The template may omit the tag, in which case the message shows no number.
		/// </summary>
		[Header("表示メッセージ \"${time}\"が秒数に置き換わる")]
		public string showMessage = "制限時間残り${time}秒";
		
		// Initialize
		void Awake() {
			labelMessage = Util.FindAndGetComponent<UILabel>(gameObject,"message");
			labelShadow = Util.FindAndGetComponent<UILabel>(gameObject,"shadow");
			dialog = Util.GetComponent<Dialog>(gameObject);
		}
		
		public void Show( DialogParent dialogparent, int remain, Action action ) {
			Dictionary<string,string> tag = new Dictionary<string, string>();
			tag["time"] = remain.ToString();
			// Example: with remain 30, the default template becomes the message with 30 in place
			// of ${time}.
			string message = Util.ReplaceMapString( showMessage, tag );
			labelMessage.text = message;
			// The shadow label gets the same text, so both labels always match.
			labelShadow.text = message;

			endAction = action;
			
			Util.SetLayerRecursive( gameObject, dialogparent.gameObject.layer );
			
			dialog.Show( dialogparent );
		}
		
		void OnDialogRemoved() {
			if( endAction != null ) {
				endAction();
			}
		}
		
		/// <summary>
		/// Clearing endAction before destroying means an external close does not trigger the
		/// callback.
		/// </summary>
		public void HideAndDestroy() {
			endAction = null;
			dialog.HideAndDestroy();
		}
		
		
		public static HudRemainTimeDialog MakeDialogNormal() {
			var go = Util.ResourceInstantiate<GameObject>( "ActionPart/Prefab/Dialog/Quest/RemainTimeDialogNormal" );
			return Util.GetComponent<HudRemainTimeDialog>( go );
		}
		

	}
}
