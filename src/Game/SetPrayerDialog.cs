/*
 * A dialog with OK and cancel callbacks. OnBtnOk runs onOk and OnBtnReturn runs onCancel, and each
 * then destroys the dialog. Show only resolves a parent, copies its layer, activates the object
 * and opens the dialog; it wires no buttons itself.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;
using Prirerex;

namespace Game
{
	[RequireComponent(typeof(Dialog))]
	public class SetPrayerDialog : MonoBehaviour {
		private Dialog selfDialog;
		private DialogParent dialogParent;
		public Action onOk = null;
		public Action onCancel = null;
		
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

		private void OnBtnReturn()
		{
			if (onCancel != null) {
				onCancel();
			}
			
			selfDialog.HideAndDestroy();
		}
		
		/// <summary>
		/// Closes the dialog without running either callback.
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
			// With no parent, Show uses or creates the DialogParent under UIEffectObject in the
			// active UI Effect object.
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
			
			selfDialog.Show(dialogparent);
		}
		
		public static SetPrayerDialog create()
		{
			GameObject prefab = Util.ResourceInstantiate<GameObject>("Dialog/SetPrayerDialog");
			return Util.GetComponent<SetPrayerDialog>(prefab);
		}
	}
}
