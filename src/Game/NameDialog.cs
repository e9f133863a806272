/*
 * Asks for a name. Show pre-fills the input, and every edit strips spaces, tabs and full-width
 * spaces from both ends and enables OK only when some text remains. OK closes the dialog and
 * passes the name to onSubmit.
 */
using UnityEngine;

namespace Game
{
	public class NameDialog : MonoBehaviour
	{
		//! メンバー変数
		Prirerex.Dialog dialog;
		UIButton buttonOK;
		UIInput uiInput;


		//! カスタマイズ
		public System.Action<string> onSubmit;


		//---------------------------------------------------
		/// <summary>
		/// #1 初期化
		/// </summary>
		void Awake()
		{
			//----------------------------------
			buttonOK = Prirerex.Util.FindAndGetComponent<UIButton>(this.gameObject, "ButtonOK", true);

			GeneUtil._EventDelegate.Set(buttonOK.onClick, OnClickButtonOK);

			//----------------------------------
			uiInput = Prirerex.Util.FindAndGetComponent<UIInput>(this.gameObject, "Name/Label", true);
			GeneUtil._EventDelegate.Set(uiInput.onChange, OnChangeInput);

			//----------------------------------
			dialog = Prirerex.Util.GetComponent<Prirerex.Dialog>(this.gameObject, true);
		}

		public void Show(Prirerex.DialogParent dialogparent, string username)
		{
			Prirerex.Util.SetLayerRecursive(this.gameObject, dialogparent.gameObject.layer);
			// UI設定
			uiInput.value = username;
			dialog.Show(dialogparent);
		}

		//---------------------------------------------------
		void OnClickButtonOK()
		{
			// This check also guards here, so an empty input never closes the dialog or reaches
			// onSubmit.
			if (uiInput.value.Length > 0)
			{
				// Closing comes first; onSubmit then gets the trimmed value.
				dialog.HideAndDestroy();
				if (onSubmit != null)
					onSubmit(uiInput.value);
			}
		}

		//---------------------------------------------------
		void OnChangeInput()
		{
			// 空白のみの場合も入力できないようにする
			uiInput.value = uiInput.value.Trim(new[] { ' ', '\t', '　' });
			// Only the ends are trimmed: '  Bob ' becomes 'Bob' and keeps OK enabled, while an
			// input of only spaces becomes empty and disables OK.
			buttonOK.isEnabled = uiInput.value.Length > 0;
		}


		//--------------------------------------------------------
		// NameDialog
		//--------------------------------------------------------
		public static NameDialog MakeDialog()
		{
			GameObject prefab = Prirerex.Util.ResourceInstantiate<GameObject>("UI/Dialog/NameDialog", true);
			return Prirerex.Util.GetComponent<NameDialog>(prefab, true);
		}
	}
}
