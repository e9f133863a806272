/*
 * Confirmation dialog built from a prefab. Awake wires the OK and Cancel buttons and finds the
 * icon grid. Show puts one cloned icon per prayer into the grid and opens the dialog. Either
 * button reports its answer to the caller through endAction, then the dialog hides and destroys
 * itself. HideAndDestroy clears endAction, so the callback fires at most once.
 */
using System;
using UnityEngine;
using Prirerex;

namespace ValriNex
{
	/// <summary>
	/// 祈り人1人ないし5人を確認を求めるダイアログ.
	/// </summary>
	[RequireComponent(typeof(Dialog))]
	public class GRPrayerConfirmDialog : MonoBehaviour
	{
		void Awake() {
			this.dialog = Util.GetComponent<Dialog>(this.gameObject,true);

			this.labelMessage = Util.FindAndGetComponent<UILabel>(this.gameObject,"LabelMessage",true);

			UIButton buttonOK = Util.FindAndGetComponent<UIButton>(this.gameObject,"ButtonOK",true);
			UIButton buttonCancel = Util.FindAndGetComponent<UIButton>(this.gameObject,"ButtonCancel",true);
			EventDelegate.Set(buttonOK.onClick,this.OnClickOKButton);
			EventDelegate.Set(buttonCancel.onClick,this.OnClickCancelButton);

			this.dotGrid = Util.FindAndGetComponent<Game.DotGrid>(this.gameObject,"DotGrid",true);
			// The clone source is taken from the grid's own object, so each clone is made there
			// before being added as a grid item.
			this.cloneChildItem = Util.GetComponent<CloneChildItem>(this.dotGrid.gameObject,true);
		}

		[UnityEngine.Multiline(3)]
		[UnityEngine.Header("1人の祈り人を選択する場合")]
		public string prayer1Text = "この祈り人を救出します。\nよろしいですか？";
		[UnityEngine.Header("5人の祈り人を選択する場合")]
		[UnityEngine.Multiline(3)]
		public string prayer5Text = "これらの祈り人を救出します。\nよろしいですか？";

		/// <summary>
		/// Shows the dialog.
		/// </summary>
		/// <param name="dlgparent">Dlgparent.</param>
		/// <param name="prayers">Prayers.</param>
		/// <param name="endaction">Endaction.</param>
		public void Show(DialogParent dlgparent, CharacterDataMaker maker, PrayerInfo[] prayers, Action<bool> endaction) {
			// The text is prayer1Text only for exactly one prayer; 3, 5 or even 0 prayers all get
			// prayer5Text.
			this.labelMessage.text = prayers.Length == 1 ? this.prayer1Text : this.prayer5Text;
			this.endAction = endaction;
			foreach (PrayerInfo prayer in prayers) {
				GameObject obj = this.cloneChildItem.CloneSourceItem();
				CharacterImage img = Util.GetCompontInChildren<CharacterImage>(obj,true);
				img.SetPrayerIcon(maker,prayer);
				this.dotGrid.AddItem(obj);
			}
			// Layout is redone once, after every icon has been added, and only then is the dialog
			// opened.
			this.dotGrid.Reposition();
			this.dialog.Show(dlgparent);
		}

		/// <summary>
		/// Hides the and destroy.
		/// </summary>
		public void HideAndDestroy() {
			this.dialog.HideAndDestroy();
			this.endAction = null;
		}

		private void OnClickOKButton() {
			if (this.endAction != null) {
				// The caller's callback runs before the dialog is torn down: true here for OK,
				// false in OnClickCancelButton for Cancel.
				this.endAction(true);
			}
			this.HideAndDestroy();
		}

		private void OnClickCancelButton() {
			if (this.endAction != null) {
				this.endAction(false);
			}
			this.HideAndDestroy();
		}

		/// <summary>
		/// プレハブからダイアログを作る
		/// </summary>
		/// <returns>The dialog.</returns>
		public static GRPrayerConfirmDialog MakeDialog()
		{
			// Loads the confirm prefab from Resources by path and returns the component on its
			// root object.
			GameObject go = Util.ResourceInstantiate<GameObject>("ActionPart/Prefab/Dialog/Gacha/GachaPrayerConfirmDialog",true);
			return Util.GetComponent<GRPrayerConfirmDialog>(go,true);
		}



		private Dialog dialog;
		private Action<bool> endAction;

		private Game.DotGrid dotGrid;
		private CloneChildItem cloneChildItem;
		private UILabel labelMessage;

	}

}
