/*
 * A dialog shown when a quest ends, showing one of four child panels chosen by the end type. Show
 * turns on the matching panel and its character image, then starts the Dialog component's show
 * animation. After OnDialogShowAnimationEnd, timers wait, play a clear or failure voice for the
 * prayer, wait for the voice's length, and hide the dialog. When removal completes, the end action
 * runs unless HideAndDestroy has cleared it.
 */
namespace ValriNex
{
	using System;
	using Prirerex;
	using UnityEngine;
	
	/// <summary>
	/// クエスト終了時に表示するダイアログ.
	/// </summary>
	[RequireComponent( typeof( Dialog ) )]
	public class _HudQuestEndDialog : MonoBehaviour
	{
		/// <summary>
		/// ダイアログ表示終了後ボイス再生までの待ち時間.
		/// </summary>
		[Header( "ダイアログ表示終了後ボイス再生までの待ち時間" )]
		public float waitTime1 = 0.25f;
		/// <summary>
		/// ボイス再生終了後ダイアログ非表示アニメまでの待ち時間.
		/// </summary>
		[Header( "ボイス再生終了後ダイアログ非表示アニメまでの待ち時間" )]
		public float waitTime2 = 0.25f;
		/// <summary>
		/// ダイアログ.
		/// </summary>
		Dialog dialog;
		/// <summary>
		/// 終了時処理.
		/// </summary>
		Action endAction;
		/// <summary>
		/// 表示タイプ.
		/// </summary>
		public enum ShowType
		{
			/// <summary>
			/// Each value matches one child object that Awake finds by the same name, and also
			/// chooses which voice GetPlayAudioClip asks for.
			/// </summary>
			Goal,
			Boss,
			Dead,
			Retreat,
		}
		/// <summary>
		/// ゴール.
		/// </summary>
		GameObject goGoal;
		/// <summary>
		/// ボス.
		/// </summary>
		GameObject goBoss;
		/// <summary>
		/// 死亡.
		/// </summary>
		GameObject goDead;
		/// <summary>
		/// リタイヤ.
		/// </summary>
		GameObject goRetreat;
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
		/// 表示タイプ.
		/// </summary>
		ShowType showType;
		/// <summary>
		/// 画像.
		/// </summary>
		CharacterImage characterImage;
		/// <summary>
		/// 初期化.
		/// </summary>
		private void Awake( )
		{
			waitTimer = new WaitTimerSecond( );
			dialog = Util.GetComponent< Dialog >( gameObject );
			
			// Panels are found by exact child name, and Show needs all four because it calls
			// SetActive on each one.
			goGoal = Util.Find( gameObject, "Goal" );
			goBoss = Util.Find( gameObject, "Boss" );
			goDead = Util.Find( gameObject, "Dead" );
			goRetreat = Util.Find( gameObject, "Retreat" );
		}
		
		/// <summary>
		/// ダイアログを表示.
		/// </summary>
		/// <param name="dialogparent">ダイアログの親.</param>
		/// <param name="maker">CharacterDataMaker.</param>
		/// <param name="info">PrayerInfo. Bossタイプでは不要なのでnullでよい.</param>
		/// <param name="type">表示タイプ.</param>
		/// <param name="action">終了時処理.</param>
		public void Show( DialogParent dialogparent,
						  CharacterDataMaker maker,
		                  PrayerInfo info,
		                  ShowType type,
		                  Action action )
		{
			Util.SetLayerRecursive( gameObject, dialogparent.gameObject.layer );
			
			endAction = action;
			prayerInfo = info;
			dataMaker = maker;
			showType = type;
			// Exactly one panel is active afterwards, since the four comparisons are exclusive.
			goGoal.SetActive( type == ShowType.Goal );
			goBoss.SetActive( type == ShowType.Boss );
			goDead.SetActive( type == ShowType.Dead );
			goRetreat.SetActive( type == ShowType.Retreat );
			
			// Only the active panel's Image child is looked up, so the image shown or hidden
			// belongs to the chosen type.
			if ( goGoal.activeSelf ) characterImage = Util.FindAndGetComponent< CharacterImage >( goGoal, "Image", false );
			if ( goBoss.activeSelf ) characterImage = Util.FindAndGetComponent< CharacterImage >( goBoss, "Image", false );
			if ( goDead.activeSelf ) characterImage = Util.FindAndGetComponent< CharacterImage >( goDead, "Image", false );
			if ( goRetreat.activeSelf ) characterImage = Util.FindAndGetComponent< CharacterImage >( goRetreat, "Image", false );

			// 画像表示.
			if ( characterImage != null )
			{
				// A null prayer hides the image, as for a boss end.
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
			}
			
			dialog.Show( dialogparent );
		}
		
		/// <summary>
		/// ダイアログ表示アニメーション終了.
		/// </summary>
		void OnDialogShowAnimationEnd( )
		{
			// Clearing first drops any pending wait, so a second call restarts the sequence
			// instead of running two at once.
			waitTimer.Clear( );
			waitTimer.Start( waitTime1, ( n1 ) =>
			{
				float endWait;
				AudioClip voice = GetPlayAudioClip( );
				if ( voice != null )
				{
					SoundUtil.PlayVoice( voice );
					// The hide delay is the clip length plus waitTime2: a 2.0 s clip with the
					// default 0.25 gives 2.25 s. Without a clip the delay is 1 second.
					endWait = voice.length + waitTime2;
				}
				else
				{
					endWait = 1.0f;
				}
				
				waitTimer.Start( endWait, ( n2 ) =>
				{
					dialog.HideAndDestroy( );
				} );
			} );
		}
		
		/// <summary>
		/// ダイアログ削除完了.
		/// </summary>
		void OnDialogRemoved( )
		{
			if ( endAction != null ) endAction( );
		}
		
		/// <summary>
		/// ダイアログを非表示.
		/// </summary>
		public void HideAndDestroy( )
		{
			// Clearing endAction first means an explicit hide does not run the end action when
			// removal completes.
			endAction = null;
			dialog.HideAndDestroy( );
		}

		/// <summary>
		/// 再生するAudioClipを取得.
		/// </summary>
		/// <returns>再生するAudioClip.</returns>
		AudioClip GetPlayAudioClip( )
		{
			// No prayer means no voice, which sends OnDialogShowAnimationEnd to the fixed 1 second
			// wait.
			if ( prayerInfo == null ) return null;
			
			switch ( showType )
			{
				// Goal and Boss use the clear voice; Dead and Retreat use the failure voice.
				case ShowType.Goal :
				case ShowType.Boss : return dataMaker.GetPrayerVoice( prayerInfo.prayerResourceInfo, PrayerVoiceType.QuestClear );
				case ShowType.Dead :
				case ShowType.Retreat : return dataMaker.GetPrayerVoice( prayerInfo.prayerResourceInfo, PrayerVoiceType.QuestFailure );
				default : Log.Error( "不明なタイプ type:{0}", showType ); break;
			}
			
			return null;
		}
		
		/// <summary>
		/// ダイアログを生成.
		/// </summary>
		/// <returns>
		/// ダイアログ.
		/// </returns>
		public static _HudQuestEndDialog MakeDialog( )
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
		public static _HudQuestEndDialog MakeDailyQuestDialog( )
		{
			Log.Error( "黒本" );
			return null;
		}
	}
}
