/*
 * Runs the game's startup login: Login saves a completion callback and picks a platform flow. One
 * flow waits for a user name to appear. The mobile flows create or reuse a locally stored device
 * key, log in with it, then fetch user info. The debug flow logs in by stored unique name or asks
 * for a name. All flows end in InvokeEndAction. It runs the saved success callback once, or clears
 * it and raises onLoginFailure. The stored callback is the only state shared between the start of
 * a login and its asynchronous finish.
 */
using System.Collections;
using UnityEngine;

namespace Game
{
	public class GameLogin
	{
		////////////////////////////////////////////////////
		//	イベント登録
		////////////////////////////////////////////////////

		//	ログイン成功コールバック
		private System.Action loginSuccessAction;
		//	login 失敗した
		public System.Action onLoginFailure;
		//	デバッグ名入力コールバック
		public System.Action< string > onInputDebugLoginName;
	
		////////////////////////////////////////////////////
		//	コルーチン
		////////////////////////////////////////////////////
		private Prirerex.FrameCoroutine frameCoroutine;

		////////////////////////////////////////////////////
		//	初期化
		////////////////////////////////////////////////////

		//	コンストラクタ
		public GameLogin()
		{
			this.frameCoroutine = new Prirerex.FrameCoroutine();
		}

		//	クリア
		public void Clear()
		{
			// After Clear, any request that completes later finds no success callback, so it does
			// nothing.
			this.frameCoroutine.Clear();
			this.loginSuccessAction = null;
		}

		//	ログイン
		public void Login( System.Action end )
		{
			// The branch is chosen by checking isDMM, isIPhone and isAndroid in that order, with
			// DebugLogin as the fallback.
			this.loginSuccessAction = end;
			
			if ( isDMM )
			{
				DMMLogin();
			}
			else if ( isIPhone )
			{
				iPhoneLogin();
			}
			else if ( isAndroid )
			{
				AndroidLogin();
			}
			else
			{
				DebugLogin();
			}
		}

		private bool isDMM
		{
			get
			{
				return Root.use_dmm;
			}
		}

		private bool isIPhone
		{
			get
			{
				return false;
			}
		}

		private bool isAndroid
		{
			get
			{
				return true;
			}
		}

		//	デバッグ名でのログイン
		public void DebugLoginEnterLoginName( string rename )
		{
			//	status( = 1 テストプレイヤー TestPlayer )
			int status				= 1;
			//	recovery_key の作成回数（予期しないデータリストアで使用）
			int login_again_count	= 0;
			WebAPI api = new WebAPI();
			api.DebugUserCreate( rename, login_again_count, status );
			// Code 100 re-raises the name prompt with the last login user name and returns true.
			// Every other code returns false.
			api.SetErrorFunction
			(
				( int _code ) =>
				{
					//	名前バリデーションエラー
					if ( _code == 100 )
					{
						api.ShowWaitDialog( false );
						if ( this.onInputDebugLoginName != null )
						{
							this.onInputDebugLoginName( WebAPI._LoginData.user_name );
						}
						return true;
					}
					return false;
				}
			);
			api.RequestAllEnd
			(
				() =>
				{
					//	ユーザー情報を取得
					WebAPI api2 = new WebAPI();
					api2.UserInfo();
					api2.RequestAllEnd
					(
						() =>
						{
							//	user_unique_name を PlayerPrefs に保管する非ネイティブテスト用
							UnityEngine.PlayerPrefs.SetString( "user_unique_name", WebAPI.user_unique_name );
							UnityEngine.PlayerPrefs.Save();
							InvokeEndAction( true );
						}
					);
				}
			);
		}

		////////////////////////////////////////////////////
		//	ログイン処理
		////////////////////////////////////////////////////
		
		//	DMMログイン
		private void DMMLogin()
		{
		    this.frameCoroutine.Clear();
		    this.frameCoroutine.Start( DMMLoginWait() );
		}

		/// <summary>
		/// Yields once per step of the frame coroutine until some other code sets
		/// WebAPI.user_unique_name, then reports success.
		/// </summary>
		private IEnumerator DMMLoginWait()
		{
			while ( WebAPI.user_unique_name == string.Empty )
			{
				yield return 0;
			}
			InvokeEndAction( true );
		}

		//	iPhoneログイン
		private void iPhoneLogin()
		{
			string uuid = string.Empty;
			string user_unique_name = string.Empty;
			//	iPhone 初回起動時
			if ( GameLoginUtil.GetMobileLoginKey( out uuid, out user_unique_name, "yuba.ios_login_key" ) == false )
			{
				uuid = GameLoginUtil.NewGuid();
				WebAPI api = new WebAPI();
				api.UserCreateIos( uuid );
				// Code 210 hides the wait dialog, erases both platform keys and reports failure.
				// Because the keys are gone, the next attempt starts again as a first run.
				api.SetErrorFunction
				(
					( int code ) =>
					{
						//	データリストア検知
						if ( code == 210 )
						{
							api.ShowWaitDialog( false );
							//	ローカルに記録された user_unique_name を削除
							GameLoginUtil.ClearLoginKey();
							InvokeEndAction( false );
							return true;
						}
						return false;
					}
				);
				api.RequestAllEnd
				(
					() =>
					{
						user_unique_name = WebAPI._UserCreateIosData.user_unique_name;
						UserLoginIPhone( uuid, user_unique_name );

						//	ログイン鍵を保存
						GameLoginUtil.SetMobileLoginKey( uuid, user_unique_name, "yuba.ios_login_key" );
					}
				);
			}
			//	iPhone 通常起動時（uuid記憶）
			else
			{
				UserLoginIPhone( uuid, user_unique_name );
			}
		}

		//	iPhoneログイン
		private void UserLoginIPhone( string uuid, string user_unique_name )
		{
			WebAPI api = new WebAPI();
			api.UserLoginIos( uuid, user_unique_name );
			api.SetErrorFunction
			(
				( int code ) =>
				{
					//	データリストア検知
					if ( code == 210 )
					{
						api.ShowWaitDialog( false );
						//	ローカルに記録された user_unique_name を削除
						GameLoginUtil.ClearLoginKey();
						InvokeEndAction( false );
						return true;
					}
					return false;
				}
			);
			api.RequestAllEnd
			(
				() =>
				{
					Prirerex.Log.Info( "api.UserLoginIos end" );
							
					//	ユーザ情報を取得
					WebAPI api2 = new WebAPI();
					api2.UserInfo();
					api2.RequestAllEnd
					(
						() =>
						{
							Prirerex.Log.Info( "api.UserInfo OK" );
							Prirerex.Log.Info( "user_unique_name:" + WebAPI._UserInfoData.user_unique_name );
							// The static unique name is refreshed from the user info response
							// before success is reported.
							WebAPI.user_unique_name = WebAPI._UserInfoData.user_unique_name;
							InvokeEndAction( true );
						}
					);
				}
			);
		}

		//	androidログイン
		private void AndroidLogin()
		{
			string uuid = string.Empty;
			string user_unique_name = string.Empty;
			//	android 初回起動時
			if ( GameLoginUtil.GetMobileLoginKey( out uuid, out user_unique_name, "yuba.android_login_key" ) == false )
			{
				uuid = GameLoginUtil.NewGuid();
				WebAPI api = new WebAPI();
				api.UserCreateAndroid( uuid );
				api.SetErrorFunction
				(
					( int code ) =>
					{
						//	データリストア検知
						if ( code == 210 )
						{
							api.ShowWaitDialog( false );
							//	ローカルに記録された user_unique_name を削除
							GameLoginUtil.ClearLoginKey();
							InvokeEndAction( false );
							return true;
						}
						return false;
					}
				);
				api.RequestAllEnd
				(
					() =>
					{
						user_unique_name = WebAPI._UserCreateAndroidData.user_unique_name;
						UserLoginAndroid( uuid, user_unique_name );

						//	ログイン鍵を保存
						GameLoginUtil.SetMobileLoginKey( uuid, user_unique_name, "yuba.android_login_key" );
					}
				);
			}
			//	android 通常起動時（uuid記憶）
			else
			{
				UserLoginAndroid( uuid, user_unique_name );
			}
		}

		//	androidログイン
		private void UserLoginAndroid( string uuid, string user_unique_name )
		{
			WebAPI api = new WebAPI();
			api.UserLoginAndroid( uuid, user_unique_name );
			api.SetErrorFunction
			(
				( int code ) =>
				{
					//	データリストア検知
					if ( code == 210 )
					{
						api.ShowWaitDialog( false );
						//	ローカルに記録された user_unique_name を削除
						GameLoginUtil.ClearLoginKey();
						InvokeEndAction( false );
						return true;
					}
					return false;
				}
			);
			api.RequestAllEnd
			(
				() =>
				{
					Prirerex.Log.Info( "api.UserLoginAndroid end" );

					//	ユーザ情報を取得
					WebAPI api2 = new WebAPI();
					api2.UserInfo();
					api2.RequestAllEnd
					(
						() =>
						{
							Prirerex.Log.Info( "api.UserInfo OK" );
							Prirerex.Log.Info( "user_unique_name:" + WebAPI._UserInfoData.user_unique_name );
							WebAPI.user_unique_name = WebAPI._UserInfoData.user_unique_name;
							InvokeEndAction( true );
						}
					);
				}
			);
		}
		
		//	非DMM DMMデバッグログイン
		private void DebugLogin()
		{
			// With no unique name known, no request is made. The listener is asked for a name
			// instead, and Login stays pending until DebugLoginEnterLoginName finishes.
			if ( string.IsNullOrEmpty( WebAPI.user_unique_name ) )
			{
				if ( this.onInputDebugLoginName != null )
				{
					this.onInputDebugLoginName( WebAPI._LoginData.user_name );
				}
				return;
			}
		
			//	status( = 1 テストプレイヤー TestPlayer )
			int status		= 1;
			WebAPI api = new WebAPI();
			api.DebugUserLoginUnique_name( WebAPI.user_unique_name, status );
			api.SetErrorFunction
			(
				( int code ) =>
				{
					//	名前バリデーションエラー
					if ( code == 210 )
					{
						api.ShowWaitDialog( false );
						if ( this.onInputDebugLoginName != null )
						{
							this.onInputDebugLoginName( WebAPI._LoginData.user_name );
						}
						return true;
					}
					return false;
				}
			);
			api.RequestAllEnd
			(
				() =>
				{
					//	ユーザー情報を取得
					WebAPI api2 = new WebAPI();
					api2.UserInfo();
					api2.RequestAllEnd
					(
						() =>
						{
							InvokeEndAction( true );
						}
					);
				}
			);
		}

		/// <summary>
		/// On success the field is cleared before invoking, so the callback runs at most once. A
		/// callback that starts a new Login keeps its new callback.
		/// </summary>
		private void InvokeEndAction( bool flg )
		{
			if ( flg == true  )
			{
				if ( this.loginSuccessAction != null )
				{
					System.Action action = this.loginSuccessAction;
					this.loginSuccessAction = null;
					action.Invoke();
				}
			}
			else
			{
				this.loginSuccessAction = null;
				if ( this.onLoginFailure != null )
				{
					this.onLoginFailure.Invoke();
				}
			}
			
		}
	}
}
