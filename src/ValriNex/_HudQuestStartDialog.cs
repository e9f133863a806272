namespace ValriNex
{
	using System;
	using Prirerex;
	using UnityEngine;
	
	/// <summary>
	/// 汎用的に使用するクエスト開始ダイアログ.
	/// </summary>
	[RequireComponent( typeof( Dialog ) )]
	public class _HudQuestStartDialog : MonoBehaviour
	{
		/// <summary>
		/// ダイアログ表示終了後ボイス再生までの待ち時間.
		/// </summary>
		[Header( "ダイアログ表示終了後ボイス再生までの待ち時間" )]
		public float waitTime1 = 0.1f;
		/// <summary>
		/// ボイス再生終了後ダイアログ非表示アニメまでの待ち時間.
		/// </summary>
		[Header( "ボイス再生終了後ダイアログ非表示アニメまでの待ち時間" )]
		public float waitTime2 = 0.1f;
		/// <summary>
		/// ダイアログ.
		/// </summary>
		Dialog dialog;
		/// <summary>
		/// 終了時処理.
		/// </summary>
		Action endAction;
		/// <summary>
		/// 画像.
		/// </summary>
		CharacterImage characterImage;
		/// <summary>
		/// PrayerInfo.
		/// </summary>
		PrayerInfo prayerInfo;
		/// <summary>
		/// CharacterDataMaker.
		/// </summary>
		CharacterDataMaker dataMaker;
		/// <summary>
		/// 待機タイマー.
		/// </summary>
		WaitTimerSecond waitTimer;
		/// <summary>
		/// 初期化.
		/// </summary>
		private void Awake( )
		{
			waitTimer = new WaitTimerSecond( );
			dialog = Util.GetComponent< Dialog >( gameObject );
			// The prefab must have a CharacterImage among its children, because Show uses it
			// without a null check.
			characterImage = Util.GetCompontInChildren< CharacterImage >( gameObject );
		}
		
		/// <summary>
		/// 削除完了.
		/// </summary>
		void OnDestroy( )
		{
			// The timer is stopped so that its pending callbacks cannot touch this object after it
			// is destroyed.
			if ( waitTimer != null ) waitTimer.Clear( );
		}
		
		/// <summary>
		/// ダイアログを表示.
		/// </summary>
		/// <param name="dialogparent">ダイアログの親.</param>
		/// <param name="maker">CharacterDataMaker.</param>
		/// <param name="info">PrayerInfo.</param>
		/// <param name="action">終了時処理.</param>
		public void Show( DialogParent dialogparent, CharacterDataMaker maker, PrayerInfo info, Action action )
		{
			endAction = action;
			prayerInfo = info;
			dataMaker = maker;
			
			// The dialog takes the parent's layer so that the same camera draws it.
			Util.SetLayerRecursive( gameObject, dialogparent.gameObject.layer );
			
			// A null info hides the portrait and, later, skips the voice.
			if ( prayerInfo != null )
			{
				characterImage.gameObject.SetActive( true );
				characterImage.SetPrayerImage( dataMaker, prayerInfo );
			}
			else
			{
				// ボスは描画しない.
				characterImage.gameObject.SetActive( false );
			}

			dialog.Show( dialogparent );
		}
		
		/// <summary>
		/// ダイアログ表示完了.
		/// </summary>
		void OnDialogShowAnimationEnd( )
		{
			// Any earlier timer is dropped so that only one show-to-hide chain is ever active.
			waitTimer.Clear( );
			waitTimer.Start( waitTime1, ( n1 ) =>
			{
				float endWait;
				if( prayerInfo != null ){
					AudioClip voice = dataMaker.GetPrayerVoice( prayerInfo.prayerResourceInfo, PrayerVoiceType.Start );
					// Other voices are stopped first so that the start line does not overlap them.
					SoundUtil.StopVoiceAll( );
					SoundUtil.PlayVoice( voice );
					// For example, a 1.5 s clip with waitTime2 0.1 gives 1.6 s before the hide
					// starts; with no clip the fixed wait is 1 second.
					endWait = voice != null ? voice.length + waitTime2 : 1.0f;
				}
				else{
					// With no character the banner stays up for a fixed 1 second.
					endWait = 1.0f;
				}
				
				waitTimer.Start( endWait, ( n2 ) =>
				{
					dialog.HideAndDestroy();
				});
			});
		}
		
		/// <summary>
		/// ダイアログ削除完了.
		/// </summary>
		void OnDialogRemoved( )
		{
			// This runs when the hide sequence finishes, unless HideAndDestroy has already cleared
			// it.
			if ( endAction != null ) endAction( );
		}
		
		/// <summary>
		/// ダイアログを非表示.
		/// </summary>
		public void HideAndDestroy( )
		{
			// The callback is cleared so that a close from outside does not continue the caller's
			// flow.
			endAction = null;
			dialog.HideAndDestroy( );
		}
		
		/// <summary>
		/// ダイアログを生成.
		/// </summary>
		/// <returns>
		/// ダイアログ.
		/// </returns>
		public static _HudQuestStartDialog MakeNormalQuestDialog( )
		{
			Log.Error( "黒本" );
			return null;
		}
		
		/// <summary>
		/// ダイアログを生成.
		/// </summary>
		/// <returns>
		/// ダイアログ.
		/// </returns>
		public static _HudQuestStartDialog MakeDailyQuestStartDialog( )
		{
			Log.Error( "黒本" );
			
			return null;
		}
		
		/// <summary>
		/// ダイアログを生成.
		/// </summary>
		/// <returns>
		/// ダイアログ.
		/// </returns>
		public static _HudQuestStartDialog MakeBossQuestStartDialog( )
		{
			Log.Error( "黒本" );
			return null;
		}
	}
}
