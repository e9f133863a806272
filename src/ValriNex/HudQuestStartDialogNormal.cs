namespace ValriNex
{
	using System;
	using Prirerex;
	using UnityEngine;
	
	/// <summary>
	/// 汎用的に使用するクエスト開始ダイアログ.
	/// </summary>
	[RequireComponent( typeof( Dialog ) )]
	public class HudQuestStartDialogNormal : MonoBehaviour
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
			// The prefab must contain a CharacterImage, because Show uses it without a check.
			characterImage = Util.GetCompontInChildren< CharacterImage >( gameObject );
		}
		
		/// <summary>
		/// 削除完了.
		/// </summary>
		void OnDestroy( )
		{
			// Pending callbacks are stopped so that none fire after destruction.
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
			
			// The dialog is drawn on the parent's layer.
			Util.SetLayerRecursive( gameObject, dialogparent.gameObject.layer );
			
			// A null info hides the portrait and skips the voice.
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
			// The timer is reset so that a repeated show-end event does not stack two chains.
			waitTimer.Clear( );
			waitTimer.Start( waitTime1, ( n1 ) =>
			{
				float endWait;
				if( prayerInfo != null ){
					AudioClip voice = dataMaker.GetPrayerVoice( prayerInfo.prayerResourceInfo, PrayerVoiceType.Start );
					// Other voices are stopped so that the start line plays alone.
					SoundUtil.StopVoiceAll( );
					SoundUtil.PlayVoice( voice );
					// Hide delay = clip length + waitTime2; for example, 1.5 + 0.1 = 1.6 s. With no
					// clip the fixed wait is 1 second.
					endWait = voice != null ? voice.length + waitTime2 : 1.0f;
				}
				else{
					// With no character the fixed wait is 1 second.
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
			if ( endAction != null ) endAction( );
		}
		
		/// <summary>
		/// ダイアログを非表示.
		/// </summary>
		public void HideAndDestroy( )
		{
			// The callback is cleared so that an external close does not run the end action.
			endAction = null;
			dialog.HideAndDestroy( );
		}
		
		/// <summary>
		/// ダイアログを生成.
		/// </summary>
		/// <returns>
		/// ダイアログ.
		/// </returns>
		public static HudQuestStartDialogNormal MakeNormalQuestDialog( )
		{
			const string RESOURCE_PATH = "ActionPart/Prefab/Dialog/QuestStartEnd/QuestStartDialogNormal";
			// The object is loaded from Resources, so the prefab must stay at this path and carry
			// this component.
			GameObject go = Util.ResourceInstantiate< GameObject >( RESOURCE_PATH );
			return Util.GetComponent< HudQuestStartDialogNormal >( go );
		}
	}
}
