/*
 * Runs the two-field account takeover flow, in the same pattern as the single-code controller.
 * Start reads the stored login key, remembers its UUID and opens the two-field input dialog. A
 * submit with both values calls PasscodePut2. An invalid-code error opens a retry notice, and
 * success saves flags and a new login key before a completion message. The end callback gets false
 * on cancel and true after the message closes.
 */
using UnityEngine;
using Prirerex;

namespace Game
{
	//----------------------------
	public class ReplacecodeInputController2
	{
		#region メンバ変数.
		DialogParent dialogParent;
		ReplacecodeInputDialog2 inputDialog;
		ReplacecodeInputNGDialog inputNGDialog;
		MessageDialog messageDialog;
		
		/// <summary>
		/// Invoked at most once; InvokeEndAction nulls it after calling.
		/// </summary>
		System.Action<bool> endAction;  ///< データ移行に成功したかどうか.
		
		/// <summary>
		/// UUID read in Start, reused as the stored key's UUID after success.
		/// </summary>
		string startUUID;
		#endregion
		
		//----------------------------
		public void Clear()
		{
			// Also drops endAction, so any pending result must be delivered before this runs.
			if( inputDialog != null )
			{
				inputDialog.HideAndDestroy();
				inputDialog = null;
			}
			if( inputNGDialog != null )
			{
				inputNGDialog.HideAndDestroy();
				inputNGDialog = null;
			}
			if( messageDialog != null )
			{
				messageDialog.HideAndDestroy();
				messageDialog = null;
			}
			dialogParent = null;
			endAction = null;
		}

		//----------------------------
		public bool enableReplace { get { return true; } }

		//----------------------------
		public void Start(DialogParent dialogparent, System.Action<bool> end)
		{
			string uuid;
			string username;
			// If the key cannot be read, the method logs and returns; no dialog opens and end is
			// never called.
			if( ! GameLoginUtil.GetMobileLoginKey(out uuid, out username, GameLoginUtil.GetCurrentLoginKey()))
			{
				Log.Error("UUID,USER_UNIQUE_NAMEが取得できなかった");
				return;
			}
			startUUID = uuid; // 登録されているUUIDを覚えておく.
			
			endAction = end;
			dialogParent = dialogparent;
			inputDialog = ReplacecodeInputDialog2.MakeDialog();
			inputDialog.onSubmit += OnInputDialogSubmit;
			inputDialog.Show(dialogparent);
		}
	    
        //----------------------------
		void OnInputDialogSubmit(string uid,string code)
		{
			// 入力キャンセル.
			if( string.IsNullOrEmpty(uid) || string.IsNullOrEmpty(code) )
			{
				// Back sends two nulls. Either value missing counts as cancel, and the callback
				// runs before Clear removes it.
				InvokeEndAction(false);
				Clear();
				return;
			}
			
			// サーバAPIを呼ぶ.
			WebAPI webAPI = new WebAPI();
			// The dialog passes its eight-character field as the first argument and its
			// fifteen-character field as the second.
			webAPI.PasscodePut2(uid,code);
			webAPI.SetErrorFunction(_err=>{
				// Only the invalid-code status is handled here: it shows the retry notice while
				// the input dialog stays open. Other errors return false.
				if( _err == (int)WebAPIStatus.CODE.InvalidPassCode )
				{ // 入力コード誤り.
					ShowInputNGDialog();
					return true;
				}
				return false;
			});
			webAPI.RequestAllEnd(()=>{
				// passcode成功.
				FinishReplace();
			});
		}
				
		//----------------------------
		void ShowInputNGDialog()
		{
			if( inputNGDialog != null )
			{
				inputNGDialog.HideAndDestroy();
				inputNGDialog = null;
			}
			// Replaces any earlier notice so repeated failures do not stack dialogs.
			inputNGDialog = ReplacecodeInputNGDialog.MakeDialog();
			inputNGDialog.Show(dialogParent, null);
		}

		//----------------------------
		void FinishReplace()
		{
			// プロローグ終了フラグを立てる.
			PlayerPrefs.SetInt("tutorial_end_flag", 1);
			PlayerPrefs.SetInt("prologue_flag", 1);
			// Unlike the single-code flow, this path also resets friend_flag to 0.
			PlayerPrefs.SetInt("friend_flag",0);
			
			// ストアUUIDを移行UUIDで上書き.
			GameLoginUtil.SetMobileLoginKey(startUUID, WebAPI._PasscodePutData.user_unique_name, GameLoginUtil.GetCurrentLoginKey());
			
			// Reached only after the flags and the login key (start UUID plus the user name from
			// the passcode response) are written.
			ShowCompleteDialog();
		}

		//----------------------------
		void ShowCompleteDialog()
		{
			// 完了ダイアログ表示.
			if( messageDialog != null )
			{
				messageDialog.HideAndDestroy();
				messageDialog = null;
			}
			messageDialog = MessageDialog.MakeDialog();
			messageDialog.buttonStyle = MessageDialog.Style.OK;
			messageDialog.text = "データ引き継ぎが完了しました。";
			messageDialog.Show(dialogParent, _button=>{
				// Success is reported only once the completion message is dismissed.
				InvokeEndAction(true);
				Clear();
			});
		}

		//----------------------------
		private void InvokeEndAction(bool flg)
		{
			// Clearing after the call makes later calls no-ops.
			if( endAction != null )
			{
				endAction(flg);
				endAction = null;
			}
		}
	}
}
