/*
 * Collects a serial code and redeems it. OK sends a campaign-code request plus a home-info
 * refresh. On success it stores the returned user and home data, fires onOK, closes, and opens the
 * success dialog. On failure it also fires onOK and closes, then shows a message chosen by the
 * error code. The return button fires onClose instead. Show wires both buttons and finds or
 * creates a default parent when given none.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;
using Prirerex;

namespace Game
{
	[RequireComponent(typeof(Dialog))]
	public class SerialcodeDialog : MonoBehaviour {
		private Dialog selfDialog;
		private DialogParent dialogParent;
		public Action onOK = null;
		public Action onClose = null;
		
		void OnDestroy()
		{
		}
		
		void Awake()
		{
			selfDialog = Util.GetComponent<Dialog>(gameObject,true);
		}
		
		// ↓デバッグ用
		private void ___OnBtnOK()
		{
			string code = Util.FindAndGetComponent<UIInput>(gameObject, "base_m/code/Label", true).text;
			SerialcodeSuceessDialog dialog = SerialcodeSuceessDialog.create();
			dialog.onClose = delegate() { };
			dialog.Show(dialogParent);
			
			if (onOK != null) {
				onOK();
			}
			selfDialog.HideAndDestroy();
		}
		
		private void OnBtnOK()
		{
			// Reads the text of the input at the moment of the click.
			string serialcode = Util.FindAndGetComponent<UIInput>(gameObject, "base_m/code/Label", true).text;

			// WebAPI取得
			WebAPI webapi = new WebAPI();
			// Both requests are queued on one WebAPI instance, and the RequestAllEnd callback runs
			// after all of them complete.
			webapi.ExecuteCampaignCode(serialcode);
			webapi.HomeInfo();
			webapi.RequestAllEnd(delegate {
				UserData ud = UserData.userData;
				// User and home data are copied from the static response fields that the requests
				// fill in.
				ud.SetUserData(WebAPI._UserInfoData);
				
				/* Homeも落とそうぜ */
				ud.SetHomeInfoData(WebAPI._HomeInfoData);
				
				if (onOK != null) {
					onOK();
				}
				selfDialog.HideAndDestroy();
				// The success dialog is created only after the response arrives, because its Show
				// reads the static campaign-code response. The dialogParent field is not assigned
				// in this class, so null is passed here and the success dialog finds its own
				// default parent.
				SerialcodeSuceessDialog dialog = SerialcodeSuceessDialog.create();
				dialog.onClose = delegate() { };
				dialog.Show(dialogParent);
			});
			// On failure the code dialog still closes and onOK still runs, so callers cannot tell
			// success from failure through onOK alone.
			webapi.SetErrorFunction(delegate(int code) {
				if (onOK != null) {
					onOK();
				}
	
				selfDialog.HideAndDestroy();
				string text = "エラー:" + code;
				// Codes 750 to 753 each get their own message. Any other code gets the same
				// message as 750.
				if (code == 750) {
					text = "入力されたシリアルコードが正しくありません。";
				}else if(code == 751){
					text = "このシリアルコードは利用期限が切れています。";
				}else if(code == 752){
					text = "このシリアルコードは使用済みです。";
				}else if(code == 753){
					text = "シリアルコード入力がロックされています。\n時間を置いてから再度試してください。";
				}else{
					text = "入力されたシリアルコードが正しくありません。";
				}
				
				CommonMessageDialog eDialog = CommonMessageDialog.create();
				eDialog.SetType(CommonMessageDialog.TextType.CommonText, text);
				eDialog.onEnd = delegate(bool b) {};
				eDialog.Show(dialogParent);
				
				return true;
			});
		}
		
		private void OnBtnReturn()
		{
			if (onClose != null) {
				onClose();
			}
			
			selfDialog.HideAndDestroy();
		}
		
		/// <summary>
		/// Closes the dialog without running onOK or onClose.
		/// </summary>
		public void EndDialog()
		{
			selfDialog.HideAndDestroy();
		}

		private bool IsActiveButtonGetAll()
		{
			return false;
		}
		
		public void Show(DialogParent dialogparent = null)
		{
			if (dialogparent == null) {
				GameObject uiObject = Util.FindActive("UI Effect");
				GameObject effectObject = Util.Find(uiObject, "UIEffectObject");
				GameObject parentObject = Util.Find(effectObject, "DialogParent", false);
				if (parentObject == null) {
					parentObject = new GameObject("DialogParent");
					parentObject.transform.parent = effectObject.transform;
					parentObject.transform.localScale = Vector3.one;
				}
				dialogparent = Util.AddComponentIfNotExist<DialogParent>(parentObject);
			}
			Util.SetLayerRecursive(gameObject, dialogparent.gameObject.layer);
			gameObject.SetActive(true);
			
			// Both buttons get a scale effect and a sound effect. The OK button uses the OK sound
			// and the return button uses the cancel sound.
			UIButton btnokIn = Util.FindAndGetComponent<UIButton>(gameObject, "base_m/btn_ok", true);
			GeneUtil.SetButtonScale(btnokIn);
			GeneUtil.SetButtonSe(btnokIn, GeneSound.SE.OK);
			GeneUtil._EventDelegate.Set(btnokIn.onClick, delegate() { OnBtnOK(); });
			
			UIButton btnReturn = Util.FindAndGetComponent<UIButton>(gameObject, "base_m/btn_return", true);
			GeneUtil.SetButtonScale(btnReturn);
			GeneUtil.SetButtonSe(btnReturn, GeneSound.SE.CANCEL);
			GeneUtil._EventDelegate.Set(btnReturn.onClick, delegate() { OnBtnReturn(); });
			
			selfDialog.Show(dialogparent);
		}
		
		private void OnDialogShowAnimationEnd()
		{
		}
		
		public static SerialcodeDialog create()
		{
			GameObject prefab = Util.ResourceInstantiate<GameObject>("Dialog/SerialcodeDialog");
			return Util.GetComponent<SerialcodeDialog>(prefab);
		}
	}
}
