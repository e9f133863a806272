/*
 * Shows either a maintenance notice or an update notice, chosen by _type, which SetParamAndShow
 * stores before calling Show. Type 0 shows the maintenance title and text plus a button opening
 * GeneUtil.GetUrlList(7). Type 1 shows the update title and text, and its OK button also opens the
 * review URL. The OK button always calls onOK and then hides and destroys the dialog. Without a
 * parent, Show uses the dialog parent of ErrorMessageUI.
 */
using System;
using UnityEngine;
using Prirerex;

namespace Game
{
	[RequireComponent(typeof(Dialog))]
	public class MaintenanceDialog : MonoBehaviour
	{
		private Dialog selfDialog;

		private DialogParent dialogParent;

		public Action onOK;
		/// <summary>
		/// 0 means maintenance and 1 means update. Any other value hides every title and label,
		/// leaving only the OK button working.
		/// </summary>
		private int _type;

		void OnDestroy()
		{
		}

		private void Awake()
		{
			this.selfDialog = Util.GetComponent<Dialog>(this.gameObject, true);
		}

		private void OnBtnReturn()
		{
			// For the update type, the review URL is opened before onOK runs and before the dialog
			// is destroyed.
			if (_type == 1) {
				Application.OpenURL(GeneUtil.GetReviewURL());
			}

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
			int type = 0,
			DialogParent dialogparent = null)
		{
			// Show reads _type, so it must be set first. Calling Show directly keeps the previous
			// value, which is 0 on a new instance.
			_type = type;
			Show (dialogparent);
		}

		public void Show(DialogParent dialogparent = null)
		{
			// Without a parent, the error layer that WebAPI's error dialogs use is taken.
			if (dialogparent == null) {
				dialogparent = ErrorMessageUI.Get().dialogParent;
			}
			// Copies the parent's layer onto every child so the whole dialog sits on the same
			// layer as its parent.
			Util.SetLayerRecursive(this.gameObject, dialogparent.gameObject.layer);
			this.gameObject.SetActive(true);

			Util.Find(this.gameObject, "titlebase/title_maintenance", true).SetActive(_type == 0);
			Util.Find(this.gameObject, "titlebase/title_update", true).SetActive(_type == 1);
			Util.Find(this.gameObject, "Info/label_maintenance", true).SetActive(_type == 0);
			if (_type == 1) {
				Util.Find(this.gameObject, "Info/label_update", true).SetActive(true);
				// label_update_pc is hidden in both branches; only label_update can ever show.
				Util.Find(this.gameObject, "Info/label_update_pc", true).SetActive(false);
			} else {
				Util.Find(this.gameObject, "Info/label_update", true).SetActive(false);
				Util.Find(this.gameObject, "Info/label_update_pc", true).SetActive(false);
			}

			if (_type == 0) {
				// The link button is wired only for maintenance; for the update type it is left
				// untouched.
				UIButton btnrarity = Util.FindAndGetComponent<UIButton>(this.gameObject, "Info/label_maintenance/btn_rarity", true);
				GeneUtil.SetButtonScale(btnrarity);
				GeneUtil.SetButtonSe(btnrarity, GeneSound.SE.SELECT);
				GeneUtil._EventDelegate.Set(btnrarity.onClick, () => {
					Application.OpenURL(GeneUtil.GetUrlList(7));
				});
			}

			// おっけーボタン
			UIButton btn = Util.FindAndGetComponent<UIButton>(this.gameObject, "Info/btn_OK", true);
			GeneUtil.SetButtonScale(btn);
			GeneUtil.SetButtonSe(btn, GeneSound.SE.OK);
			GeneUtil._EventDelegate.Set(btn.onClick, () => {
				OnBtnReturn();
			});

			this.selfDialog.Show(dialogparent);
		}

        void OnDialogShowAnimationEnd()
        {
		}

		public static MaintenanceDialog create()
		{
			// Instantiates the maintenance prefab from Resources; call SetParamAndShow on the
			// result.
			GameObject prefab = Util.ResourceInstantiate<GameObject>("Dialog/maintenance", true);
			return Util.GetComponent<MaintenanceDialog>(prefab, true);
		}
	}
}
