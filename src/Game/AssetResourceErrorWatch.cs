/*
 * Watches asset load errors while started: each error shows one dialog offering retry or title,
 * replacing any earlier one, and the choice either retries the load or raises onTitle for the
 * owner to handle.
 */
using System;
using UnityEngine;
using Prirerex;

namespace Game
{
	/// <summary>
	/// アセットエラー制御
	/// </summary>
	public class AssetResourceErrorWatch
	{
		/// <summary>
		/// タイトル遷移通知(制御クラスに通知される)
		/// </summary>
		public event Action onTitle;
		
		// メッセージダイアログ
		MessageDialog messageDialog;

		/// <summary>
		/// isStarted accessor
		/// </summary>
		public bool isStarted
		{
			private set;
			get;
		}

		/// <summary>
		/// 監視開始
		/// </summary>
		public void Start()
		{
			// Guards against subscribing twice, which would show two dialogs for each error.
			if( isStarted ) return;

			isStarted = true;

			AssetResource.onLoadError += OnLoadError;
		}

		/// <summary>
		/// 監視終了
		/// </summary>
		public void Clear()
		{
			// Unsubscribing and closing any open dialog only when started keeps repeated Clear
			// calls harmless.
			if( !isStarted ) return;

			isStarted = false;

			AssetResource.onLoadError -= OnLoadError;

			if( messageDialog != null )
			{
				messageDialog.HideAndDestroy();
				messageDialog = null;
			}
		}
		
		// エラー通知受け取り
		public void OnLoadError( string message )	// ※messageはデバッグ用
		{
			if( messageDialog != null )
			{
				// 他のエラーが起きたら、エラー表示は常に1つ
				messageDialog.HideAndDestroy();
				messageDialog = null;
			}

			Log.Warning( "message:{0}" , message );

			messageDialog = MessageDialog.MakeDialog();

			messageDialog.text = "通信エラーによりデータダウンロードができません。";
			messageDialog.buttonStyle = MessageDialog.Style.TitleRetry;
			messageDialog.Show( ErrorMessageUI.Get().dialogParent, OnSelectDialog );
		}

		void OnSelectDialog( MessageDialog.Button button )
		{
			// Any button other than Retry counts as a title request, and with no subscriber
			// nothing happens.
			if( button == MessageDialog.Button.Retry )
			{
				// ロードし直し
				AssetResource.LoadRetry();
			}
			else
			{
				if( onTitle != null ) onTitle();
			}
		}
	}
}
