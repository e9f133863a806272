/*
 * Fetches a pass code from the server and shows it. Start shows a waiting dialog and sends
 * PasscodeGet. When the request ends, it swaps the waiting dialog for a ReplacecodeDialog showing
 * the code. Closing that dialog runs the end action given to Start, while Clear tears down both
 * dialogs and drops the action.
 */
using UnityEngine;
using Prirerex;




namespace Game
{
	public class ReplacecodeController
	{
		private DialogParent			dialogParent	= null;

		private ReplacecodeDialog		replacecodeDialog = null;
		private EmptyDialog				emptyDialog = null;

		private System.Action			endAction = null;

		public ReplacecodeController()
		{
		}

		public void Clear()
		{
			if (replacecodeDialog != null) { replacecodeDialog.HideAndDestroy();	replacecodeDialog	= null;}
			if (emptyDialog != null) { emptyDialog.HideAndDestroy();	emptyDialog	= null;}

			endAction = null;
		}

		public void Start(Prirerex.DialogParent dialogparent, System.Action end)
		{
			endAction = end;
			this.dialogParent = dialogparent;

			// 通信中のダイアログを表示
			emptyDialog = EmptyDialog.MakeDialog();
			emptyDialog.Show(this.dialogParent);

			// 通信
			WebAPI	_WebAPI	= new WebAPI();
			_WebAPI.PasscodeGet();
			// On error only the waiting dialog is removed; the end action is not called here.
			_WebAPI.SetErrorFunction((int _code) =>
			{
				//	errorFunction
				if (emptyDialog != null) { emptyDialog.HideAndDestroy();	emptyDialog	= null; }

				return false;
			});

			// 通信終了コールバック
			_WebAPI.RequestAllEnd(() => {
				if (emptyDialog != null) { emptyDialog.HideAndDestroy();	emptyDialog	= null; }

				replacecodeDialog = ReplacecodeDialog.MakeDialog();
				replacecodeDialog.Show(dialogparent, WebAPI._PasscodeGetData.pass_code, OnEndReplacecodeDialog );
			});

		}
		void OnEndReplacecodeDialog()
		{
			if(endAction != null)
			{
				// The field is cleared before the call, so the action runs at most once even if it
				// re-enters this controller.
				var	tmp_action = endAction;
				endAction = null;
				
				tmp_action();
			}
		}
	}
}
