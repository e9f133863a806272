/*
 * Wraps the Prirerex.Dialog on the same object so that a blank dialog prefab can be created with
 * MakeDialog, shown under a DialogParent and closed.
 */
using UnityEngine;

namespace Game
{
	public class EmptyDialog : MonoBehaviour
	{
		//! メンバー変数
		Prirerex.Dialog dialog;


		//---------------------------------------------------
		/// <summary>
		/// #1 初期化
		/// </summary>
		void Awake()
		{
			dialog = Prirerex.Util.GetComponent<Prirerex.Dialog>(this.gameObject, true);
		}


		//---------------------------------------------------
		/// <summary>
		/// 表示
		/// </summary>
		public void Show(Prirerex.DialogParent dlgparent)
		{
			// dialog sits on this same object, so this copies the root's own layer onto every
			// child before showing.
			Prirerex.Util.SetLayerRecursive(this.gameObject, dialog.gameObject.layer);
			dialog.Show(dlgparent);
		}


		//---------------------------------------------------
		/// <summary>
		/// ダイアログを閉じて消す
		/// </summary>
		public void HideAndDestroy()
		{
			dialog.HideAndDestroy();
		}


		//--------------------------------------------------------
		// EmptyDialog
		//--------------------------------------------------------
		public static EmptyDialog MakeDialog()
		{
			// Returns the EmptyDialog on the new prefab instance; the caller then calls Show.
			GameObject prefab = Prirerex.Util.ResourceInstantiate<GameObject>("UI/Dialog/EmptyDialog", true);
			return Prirerex.Util.GetComponent<EmptyDialog>(prefab, true);
		}

	}
}
