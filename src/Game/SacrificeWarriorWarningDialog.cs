/*
 * Asks the player to confirm a warrior sacrifice. Show wires an apply button to onOk and a return
 * button to onCancel, and either button runs its callback and then destroys the dialog. When no
 * parent is passed, Show finds or builds a default DialogParent.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;
using Prirerex;

namespace Game
{
	[RequireComponent(typeof(Dialog))]
	public class SacrificeWarriorWarningDialog : MonoBehaviour {
		private Dialog selfDialog;
		private DialogParent dialogParent;
		public Action onOk = null;
		public Action onCancel = null;
		
		private GridScrollView tableScrollView;
		
		void OnDestroy()
		{
		}
		
		void Awake()
		{
			selfDialog = Util.GetComponent<Dialog>(gameObject,true);
		}
		
		private void OnBtnOk()
		{
			if (onOk != null) {
				onOk();
			}
			
			selfDialog.HideAndDestroy();
		}

		private void OnBtnCancel()
		{
			if (onCancel != null) {
				onCancel();
			}
			
			selfDialog.HideAndDestroy();
		}
		
		/// <summary>
		/// Closes the dialog without running onOk or onCancel.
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
			// With no parent, Show looks for a DialogParent child under the UIEffectObject of the
			// active UI Effect object. If the child is missing, it creates one with unit scale. It
			// then makes sure the child carries a DialogParent component.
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
			// The dialog takes the parent's layer so that it renders together with it.
			Util.SetLayerRecursive(gameObject, dialogparent.gameObject.layer);
			gameObject.SetActive(true);
			
			UIButton btnReturn = Util.FindAndGetComponent<UIButton>(gameObject, "Warning/ButtonApply", true);
			GeneUtil.SetButtonScale(btnReturn);
			GeneUtil.SetButtonSe(btnReturn, GeneSound.SE.OK);
			GeneUtil._EventDelegate.Set(btnReturn.onClick, delegate() { OnBtnOk(); });
			
			UIButton btnCancel = Util.FindAndGetComponent<UIButton>(gameObject, "Warning/btn_return", true);
			GeneUtil.SetButtonScale(btnCancel);
			GeneUtil.SetButtonSe(btnCancel, GeneSound.SE.CANCEL);
			GeneUtil._EventDelegate.Set(btnCancel.onClick, delegate() { OnBtnCancel(); });
			
			selfDialog.Show(dialogparent);
		}
		
		public static SacrificeWarriorWarningDialog create()
		{
			GameObject prefab = Util.ResourceInstantiate<GameObject>("Dialog/SacrificeWarriorWarningDialog");
			return Util.GetComponent<SacrificeWarriorWarningDialog>(prefab);
		}
	}
}
