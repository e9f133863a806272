using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prirerex
{
	/// <summary>
	/// Parent of dialogs: counts the shown dialogs and reports additions and removals.
	/// </summary>
	public class DialogParent : MonoBehaviour
	{
		/// <summary>
		/// When a dialog was added.
		/// </summary>
		public event Action<DialogParent, Dialog> onDialogAdded;

		/// <summary>
		/// When a dialog was removed.
		/// </summary>
		public event Action<DialogParent, Dialog> onDialogRemoved;

		List<Dialog> dialogList = new List<Dialog>();

		/// <summary>
		/// Number of dialogs under it.
		/// </summary>
		public int dialogCount{
			get{
				return dialogList.Count;
			}
		}

		/// <summary>
		/// Called by Dialog.Show.
		/// </summary>
		public void AddDialog(Dialog dialog)
		{
			if(dialogList.Contains(dialog))
				return;

			dialogList.Add(dialog);

			if(onDialogAdded != null){
				onDialogAdded(this, dialog);
			}
		}

		/// <summary>
		/// Called when a dialog is hidden or destroyed.
		/// </summary>
		public void RemoveDialog(Dialog dialog)
		{
			if(dialogList.Remove(dialog) == false)
				return;

			if(onDialogRemoved != null){
				onDialogRemoved(this, dialog);
			}
		}
	}
}
