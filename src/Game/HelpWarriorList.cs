/*
 * A dialog with no content logic of its own. create instantiates the "Help/HelpWarriorList"
 * prefab, Show places it under a dialog parent, and tapping the black backdrop runs onReturn and
 * then closes it.
 */
using UnityEngine;
using Prirerex;
using System;

namespace Game
{
	[RequireComponent(typeof(Dialog))]
	public class HelpWarriorList : MonoBehaviour{

		private Dialog selfDialog;

		private DialogParent dialogParent;

		public Action onReturn;

		void OnDestroy()
		{
		}

		void Awake() {
			selfDialog = Util.GetComponent <Dialog> (gameObject);
		}

		/// <summary>
		/// onReturn runs before HideAndDestroy is requested, so the handler runs while this dialog
		/// still exists.
		/// </summary>
		void OnBtnReturn() {
			if (onReturn != null) {
				onReturn();
			}
			selfDialog.HideAndDestroy();
		}

		public void EndDialog(){
			selfDialog.HideAndDestroy();
		}


		bool IsActiveButtonGetAll(){
				return false;
		}


		public void Show(DialogParent dialogparent=null){

			// Uses the same lookup as HelpDialog.Show: reuse or create "DialogParent" under
			// "UIEffectObject" in the active "UI Effect" object.
			if (dialogparent == null) {
				GameObject Active = Util.FindActive ("UI Effect");
				GameObject uieffectRoot = Util.Find (Active, "UIEffectObject");
				GameObject dialogparentObj = Util.Find (uieffectRoot, "DialogParent", false);
				if (dialogparentObj == null) {
					dialogparentObj = new GameObject ("DialogParent");
					dialogparentObj.transform.parent = uieffectRoot.transform;
					dialogparentObj.transform.localScale = Vector3.one;
				}
				dialogparent = Util.AddComponentIfNotExist<DialogParent> (dialogparentObj);
			}

			Util.SetLayerRecursive (gameObject, dialogparent.gameObject.layer);

			// 親オブジェクトを有効に
			gameObject.SetActive (true);


			// The "Base/bg_black" object acts as the close button and plays the cancel sound; this
			// dialog has no separate back button.
			UIButton back = Util.FindAndGetComponent<UIButton>(this.gameObject, "Base/bg_black");
			GeneUtil.SetButtonSe (back, GeneSound.SE.CANCEL);
			GeneUtil._EventDelegate.Set (back.onClick, delegate {
				OnBtnReturn ();
			});

			selfDialog.Show (dialogparent);
		}

		void OnDialogShowAnimationEnd() {
		}

		static public HelpWarriorList create() {
			GameObject obj = Util.ResourceInstantiate<GameObject> ("Help/HelpWarriorList");
			return Util.GetComponent<HelpWarriorList> (obj);
		}
	}
}
