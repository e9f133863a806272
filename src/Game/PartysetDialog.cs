/*
 * Shows one of four confirmation panels from a single prefab, reports the choice through the onOK
 * and onCancel callbacks, then closes itself. The caller creates the dialog with create, picks the
 * panel with SetParam and then calls Show. If no DialogParent is passed to Show, it finds or
 * builds one.
 */
using UnityEngine;
using System;


namespace Game {
	/// <summary>
	/// 確認ダイアログ
	/// </summary>
	[RequireComponent (typeof(Prirerex.Dialog))]
	public class PartysetDialog : MonoBehaviour {
		Prirerex.Dialog selfDialog;

		Prirerex.DialogParent dialogParent;//親子付けしたい時のみ指定
		/// <summary>
		/// Invoked by OnBtnOk before the dialog starts closing; it may be left null.
		/// </summary>
		public System.Action onOK;
		/// <summary>
		/// Invoked only from the cancel button, which SetParam leaves unwired for type 3.
		/// </summary>
		public System.Action onCancel;
		
		
		/// <summary>コンストラクタ </summary>
		public PartysetDialog()
		{
		}
		
		/// <summary>後始末</summary>
		void OnDestroy()
		{

		}

		/// <summary>起動時処理</summary>
		void Awake()
		{
			selfDialog = Prirerex.Util.GetComponent<Prirerex.Dialog>(this.gameObject);
		}

		/// <summary>OKボタン</summary>
		void OnBtnOk()
		{
			if(this.onOK != null) {
				this.onOK();
			}
			selfDialog.HideAndDestroy();
		}
		//戻る
		void OnBtnReturn() {
			if(this.onCancel != null) {
				this.onCancel();
			}
			selfDialog.HideAndDestroy();
		}

		public void EndDialog() {
			selfDialog.HideAndDestroy();
		}
		
		bool IsActiveButtonGetAll()
		{
			return false;
		}
		
		/// <summary>
		/// type indexes pname, so it must be 0 to 3; any other value throws
		/// IndexOutOfRangeException. Only the chosen panel is activated and has its buttons wired.
		/// </summary>
		public void SetParam(int type = 0)
		{
			string[] pname = {
				"WarriorsConfirm",
				"PrayersConfirm1",
				"PrayersConfirm2",
				"WarriorsError"
			};

			var obj = Prirerex.Util.Find(this.gameObject, pname[type]);
			obj.SetActive(true);

			UIButton btn_ok = Prirerex.Util.FindAndGetComponent<UIButton>(obj, "Buttons/ButtonOK");
			UIButton btn_no = Prirerex.Util.FindAndGetComponent<UIButton>(obj, "Buttons/ButtonCancel");
			GeneUtil.SetButtonScale(btn_ok);
			GeneUtil.SetButtonScale(btn_no);
			GeneUtil.SetButtonSe(btn_ok, GeneSound.SE.CLICK, false);
			GeneUtil.SetButtonSe(btn_no, GeneSound.SE.CANCEL, false);

			GeneUtil._EventDelegate.Set(btn_ok.onClick, () => { OnBtnOk(); });
			// For type 3 the cancel button gets no handler, so in this code only OK closes the
			// dialog.
			if(type != 3) {
				GeneUtil._EventDelegate.Set(btn_no.onClick, () => { OnBtnReturn(); });
			}
		}


		/// <summary>表示</summary>
		public void Show(Prirerex.DialogParent dialogparent = null)
		{
			// Without a parent, the dialog is attached to a DialogParent child of UI
			// Effect/UIEffectObject. That child is created with unit scale the first time it is
			// missing, and later dialogs reuse it.
			if(dialogparent == null) {
				GameObject uiEffect = Prirerex.Util.FindActive("UI Effect");
				GameObject uiEffectObject = Prirerex.Util.Find(uiEffect, "UIEffectObject");
				GameObject dialogParentObj = Prirerex.Util.Find(uiEffectObject, "DialogParent", false);
				if(dialogParentObj == null) {
					dialogParentObj = new GameObject("DialogParent");
					dialogParentObj.transform.parent = uiEffectObject.transform;
					dialogParentObj.transform.localScale = Vector3.one;
				}
				dialogparent = Prirerex.Util.AddComponentIfNotExist<Prirerex.DialogParent>(dialogParentObj);
			}
			// Applied to every child before the dialog is shown, so the whole dialog tree ends up
			// on the layer of whichever parent was chosen above.
			Prirerex.Util.SetLayerRecursive(gameObject, dialogparent.gameObject.layer);
			this.gameObject.SetActive(true);
			selfDialog.Show(dialogparent);
		}

		/// <summary> ダイアログを作る </summary>
		public static PartysetDialog create()
		{
			GameObject dialog_obj = Prirerex.Util.ResourceInstantiate<GameObject>("Dialog/PartysetDialog");
			var dlg = Prirerex.Util.GetComponent<PartysetDialog>(dialog_obj);

			return dlg;
		}

	}


}
