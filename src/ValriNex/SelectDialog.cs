/*
 * Runs a selectable list dialog: MakeDialog instantiates the prefab, AddItem clones one row per
 * option, and Show displays the dialog and keeps the callback. The first item pick or back press
 * hides and destroys the dialog. It passes the item's ID, or an empty string for back, to the
 * callback once.
 */
using System;
using UnityEngine;
using Prirerex;

namespace ValriNex
{
	public class SelectDialog : MonoBehaviour
	{
		Dialog selfDialog;
		UILabel titleLabel;
		TableScrollView tableScrollView;
		Action<string> endAction = null;

		void Awake()
		{
			titleLabel = Util.FindAndGetComponent<UILabel>(gameObject, "LabelTitle", true);
			selfDialog = Util.GetComponent<Dialog>(gameObject, true);
			tableScrollView = Util.FindAndGetComponent<TableScrollView>(gameObject, "TableScrollView", true);

			var buttonBack = Util.FindAndGetComponent<UIButton>(gameObject, "ButtonBack", true);
			EventDelegate.Add(buttonBack.onClick, OnClickButtonBack);
		}

		public string titleCaption
		{
			get { return titleLabel.text; }
			set { titleLabel.text = value; }
		}

		public void AddItem(string id, string caption)
		{
			var temp = tableScrollView.CloneSourceItem();
			var cmp = Util.GetComponent<SelectButtonItem>(temp, true);
			cmp.onSelect += OnSelectItem;
			cmp.buttonID = id;
			cmp.labelCaption = caption;
			tableScrollView.AddItem(temp);
		}

		public void Show(DialogParent dialogparent, Action<string> action)
		{
			// Rows are laid out here before showing, so AddItem calls should come before Show.
			Util.SetLayerRecursive(gameObject, dialogparent.gameObject.layer);
			tableScrollView.Reposition();
			selfDialog.Show(dialogparent);
			endAction = action;
		}

		public void HideAndDestroy()
		{
			// The callback is cleared first, so closing the dialog this way reports nothing to the
			// caller.
			endAction = null;
			selfDialog.HideAndDestroy();
		}

		void OnSelectItem(string selected)
		{
			if (endAction != null)
			{
				selfDialog.HideAndDestroy();
				endAction(selected);
				// The callback is cleared after use, so later clicks during hiding are ignored.
				endAction = null;
			}
		}

		void OnClickButtonBack()
		{
			if (endAction != null)
			{
				selfDialog.HideAndDestroy();
				endAction(string.Empty);
				endAction = null;
			}
		}

		public static SelectDialog MakeDialog()
		{
			var temp = Util.ResourceInstantiate<GameObject>("ActionPart/Prefab/Dialog/System/SelectDialog", true);
			return Util.GetComponent<SelectDialog>(temp, true);
		}
	}
}
