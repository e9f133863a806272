/*
 * Same flow as ReplacecodeController, but it requests PasscodeGet2 and shows a ReplacecodeDialog2.
 * The code shown still comes from WebAPI._PasscodeGetData.pass_code. Start shows a waiting dialog,
 * the end of the request replaces it with the code dialog, and closing that dialog runs the end
 * action once.
 */
using UnityEngine;
using Prirerex;




namespace Game
{
	public class ReplacecodeController2
	{
		private DialogParent			dialogParent	= null;

		private ReplacecodeDialog2		replacecodeDialog = null;
		private EmptyDialog				emptyDialog = null;

		private System.Action			endAction = null;

		public ReplacecodeController2()
		{
		}

		public void Clear()
		{
			if (replacecodeDialog != null) { replacecodeDialog.HideAndDestroy();	replacecodeDialog	= null;}
			if (emptyDialog != null) { emptyDialog.HideAndDestroy();	emptyDialog	= null;}

			// After Clear, a later dialog close finds no action and does nothing.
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
			_WebAPI.PasscodeGet2();
			// Errors close only the waiting dialog, so endAction stays pending until Clear.
			_WebAPI.SetErrorFunction((int _code) =>
			{
				//	errorFunction
				if (emptyDialog != null) { emptyDialog.HideAndDestroy();	emptyDialog	= null; }

				return false;
			});

			// 通信終了コールバック
			_WebAPI.RequestAllEnd(() => {
				if (emptyDialog != null) { emptyDialog.HideAndDestroy();	emptyDialog	= null; }

				replacecodeDialog = ReplacecodeDialog2.MakeDialog();
				replacecodeDialog.Show(dialogparent, WebAPI._PasscodeGetData.pass_code, OnEndReplacecodeDialog );
			});

		}
		void OnEndReplacecodeDialog()
		{
			if(endAction != null)
			{
				var	tmp_action = endAction;
				endAction = null;
				
				tmp_action();
			}
		}
	}
}
