/*
 * Paged help overlay loaded from Resources under "Help/". Show counts the children of
 * UI/HelpContents as the page total and wires two buttons: the help button toggles the overlay,
 * and the black background advances pages. Opening always starts at Page01. Each tap hides the
 * current page and shows the next one, and after the last page it hides Base and marks help as
 * closed. Pages are found by name, Page01 through PageNN.
 */
using System;
using UnityEngine;
using Prirerex;

namespace Game
{
	[RequireComponent(typeof(Dialog))]
	public class NewHelpDialog : MonoBehaviour
	{
		private Dialog selfDialog;

		private DialogParent dialogParent;
		
		public Action onOK;
		/// <summary>
		/// True while the help overlay (Base plus one page) is visible.
		/// </summary>
		private bool bHelp = false;
		/// <summary>
		/// 1-based index of the page shown; it goes one past page_max after the last tap.
		/// </summary>
		private int page_index = 1;
		/// <summary>
		/// Set in Show from the child count of UI/HelpContents.
		/// </summary>
		private int page_max = 1;

		void OnDestroy()
		{
		}

		private void Awake()
		{
			this.selfDialog = Util.GetComponent<Dialog>(this.gameObject, true);
		}

		private void OnHelpButton()
		{
			const bool toggle = true;
			// XOR with true flips bHelp.
			bHelp ^= toggle;
			if (bHelp) {
              	page_index = 1;
              	// D02 pads to two digits, so page 1 looks up "Page01" and page 12 looks up
              	// "Page12".
              	string path = string.Format("Page{0:D02}", page_index);
                Util.Find(this.gameObject, "UI/HelpContents/" + path, true).SetActive(true);
                Util.Find(this.gameObject, "Base", true).SetActive(true);
			} else {
              	// Closing hides the page at the current index, which is not Page01 if taps have
              	// already advanced it.
              	string path = string.Format("Page{0:D02}", page_index);
                Util.Find(this.gameObject, "UI/HelpContents/" + path, true).SetActive(false);
                Util.Find(this.gameObject, "Base", true).SetActive(false);
			}
		}

		private void OnTap()
		{
              	string path = string.Format("Page{0:D02}", page_index);
                Util.Find(this.gameObject, "UI/HelpContents/" + path, true).SetActive(false);
				// With page_max 3, a tap on page 3 moves the index to 4; since 4 > 3, Base is
				// hidden and bHelp reset, and the next help press starts again from page 1.
				page_index++;
				if (page_index <= page_max) {
              		path = string.Format("Page{0:D02}", page_index);
                	Util.Find(this.gameObject, "UI/HelpContents/" + path, true).SetActive(true);
				} else {
                	Util.Find(this.gameObject, "Base", true).SetActive(false);
					bHelp = false;
				}
		}

		private void OnBtnReturn()
		{
			if (this.onOK != null) {
				this.onOK();
			}

			this.selfDialog.HideAndDestroy();
		}


		public void EndDialog()
		{
			this.selfDialog.HideAndDestroy();
		}

		private bool IsActiveButtonGetAll()
		{
			return false;
		}

		public void SetParamAndShow(
			DialogParent dialogparent = null)
		{
			Show (dialogparent);
		}

		public void Show(DialogParent dialogparent = null)
		{
			if (dialogparent == null) {
				// With no parent given, a DialogParent under "UI Effect"/UIEffectObject is reused
				// or created at unit scale, then given a DialogParent component if it lacks one.
				GameObject effectObject = Util.Find(Util.FindActive("UI Effect"), "UIEffectObject");
				GameObject parentObject = Util.Find(effectObject, "DialogParent", false);
				if (parentObject == null) {
					parentObject = new GameObject("DialogParent");
					parentObject.transform.parent = effectObject.transform;
					parentObject.transform.localScale = Vector3.one;
				}
				dialogparent = Util.AddComponentIfNotExist<DialogParent>(parentObject);
			}
			Util.SetLayerRecursive(this.gameObject, dialogparent.gameObject.layer);
			this.gameObject.SetActive(true);

			// OnTap looks pages up by name for indices 1 to page_max, so the children must be
			// named consecutively from Page01.
			this.page_max = Util.Find(this.gameObject, "UI/HelpContents", true).transform.childCount;

			// ボタン
			UIButton btn = Util.FindAndGetComponent<UIButton>(this.gameObject, "UI/HelpStartButton/btn_help", true);
			GeneUtil.SetButtonScale(btn);
			GeneUtil.SetButtonSe(btn, GeneSound.SE.OK);
			GeneUtil._EventDelegate.Set(btn.onClick, () => {
				OnHelpButton();
			});
			btn = Util.FindAndGetComponent<UIButton>(this.gameObject, "Base/bg_black", true);
			// The black background is the tap target that advances pages.
			GeneUtil._EventDelegate.Set(btn.onClick, this.OnTap);

			this.selfDialog.Show(dialogparent);
		}

        void OnDialogShowAnimationEnd()
        {
		}

		public static NewHelpDialog create(string strFileName)
		{
			// strFileName selects which help prefab under Resources/Help is instantiated.
			GameObject prefab = Util.ResourceInstantiate<GameObject>("Help/" + strFileName, true);
			return Util.GetComponent<NewHelpDialog>(prefab, true);
		}
	}
}
