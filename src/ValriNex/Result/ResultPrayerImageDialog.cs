/*
 * Shows a prayer character's portrait, zoomed portrait, race, rarity, name, catch copy and voice
 * line, and reports OK or Retry presses through onSelected. The expected order is MakeDialog,
 * SetPrayerInfo, SetButtonStyle, then Show. SetPrayerInfo stores the prayer info and data maker
 * that later voice playback relies on. voiceSerial is shared by three steps: playback after the
 * show animation, replay when the portrait is tapped, and the stop when hiding starts.
 * HideAndDestroy drops all listeners before closing, so no press is reported after that.
 */
using UnityEngine;
using System;

namespace ValriNex.Result
{
	[RequireComponent(typeof(Prirerex.Dialog))]
	public class ResultPrayerImageDialog : MonoBehaviour
	{
		#region ListenerTypes
		
		// ボタンアクションのリスナー
		public event Action<ButtonType> onSelected;
		
		#endregion

		#region InspectorValue

		[Header("発音するボイスタイプ")]
		[PrayerVoiceTypeUI]
		public PrayerVoiceType prayerVoiceType;

		#endregion
		#region ConstValue

		[Header("祈り人の音声発音待ち時間")]
		public float prayerVoiceWaitTime = 1.0f;								// 祈り人の音声発音待ち時間

		#endregion
		#region EnumTypes

		public enum ButtonType
		{
			OK,
			Retry
		}

		// 表示するボタンのスタイル
		public enum ButtonStyle
		{
			OKRetry,
			OK
		}

		#endregion
		#region PrivateValue
		
		Prirerex.Dialog dialog;
		CharacterImage iconTexture1;				// 魔神画像
		CharacterImage iconTexture2;				// 拡大魔神画像
		UIButton buttonCharacterImage;
		UILabel labelName;							// 名称
		UILabel labelMessage;						// メッセージ
		CharacterDataMaker characterDataMaker;		// データメーカー
		PrayerInfo prayerInfo;
		UIButton uiOKButton;						//OKボタン
		UIButton uiRetryButton;						//再挑戦ボタン
		/// <summary>
		/// Serial of the current voice, used to stop it on hide and to block overlapping replays.
		/// </summary>
		int voiceSerial;				// ボイスシリアル
		
		Prirerex.DialogTouch dialogTouch;

		VoiceIcon voiceIcon;
		RaceIcon raceIcon;
		UILabel labelCatchCopy;

		#endregion
		#region UnityMethod

		/// <summary>
		/// Awake
		/// </summary>
		void Awake()
		{
			dialog = Prirerex.Util.GetComponent<Prirerex.Dialog>( gameObject );

			voiceIcon = Prirerex.Util.FindAndGetComponent<VoiceIcon>( gameObject, "VoiceIcon" );
			raceIcon = Prirerex.Util.FindAndGetComponent<RaceIcon>( gameObject, "Race" );
			iconTexture1 = Prirerex.Util.FindAndGetComponent<CharacterImage>( gameObject, "Image" );
			iconTexture2 = Prirerex.Util.FindAndGetComponent<CharacterImage>( gameObject, "ZoomImage" );
			buttonCharacterImage = Prirerex.Util.GetComponent<UIButton>( iconTexture1.gameObject );
			buttonCharacterImage.onClick.Add( new EventDelegate( OnClickCharacterImage ) );
			labelName = Prirerex.Util.FindAndGetComponent<UILabel>( gameObject, "Name" );
			labelMessage = Prirerex.Util.FindAndGetComponent<UILabel>( gameObject, "Message" );
			labelCatchCopy = Prirerex.Util.FindAndGetComponent<UILabel>( gameObject, "LabelCatchCopy" );
			uiOKButton = Prirerex.Util.FindAndGetComponent<UIButton>( gameObject, "OKButton" );
			uiOKButton.onClick.Add( new EventDelegate( OnClickOKButton ) );
			uiRetryButton = Prirerex.Util.FindAndGetComponent<UIButton>( gameObject, "ReplayButton" );
			uiRetryButton.onClick.Add( new EventDelegate( OnClickRetryButton ) );

			// Added if missing so SetEnabled always has a DialogTouch to toggle.
			dialogTouch = Prirerex.Util.AddComponentIfNotExist<Prirerex.DialogTouch>( gameObject );
		}

		#endregion
		#region DialogEvent

		/// <summary>
		/// ダイアログの表示終了イベント
		/// </summary>
		void OnDialogShowAnimationEnd()
		{
			// Stops every playing voice so this one does not overlap them; prayers without a voice
			// stay silent.
			Prirerex.SoundUtil.StopVoiceAll();
			if( prayerInfo.hasVoice )
			{
				AudioClip voice = characterDataMaker.GetPrayerVoice( prayerInfo.prayerResourceInfo, prayerVoiceType );
				voiceSerial = Prirerex.SoundUtil.PlayVoice( voice, prayerVoiceWaitTime );
				voiceIcon.SetVoiceSerial( voiceSerial );
			}
		}

		/// <summary>
		/// ダイアログの非表示開始イベント
		/// </summary>
		void OnDialogHideAnimationStart()
		{
			// Cuts the voice as soon as the close animation begins.
			Prirerex.SoundUtil.Stop( voiceSerial );
		}

		#endregion
		#region PublicMethod

		/// <summary>
		/// 祈り人情報のセット
		/// </summary>
		public void SetPrayerInfo( CharacterDataMaker maker, Game.SoundMaker sound, PrayerInfo info )
		{
			HudSEPlayer.InitializeChildren( gameObject, sound );
			HudAnimatorEvent.InitializeChildren( gameObject, sound );

			prayerInfo = info;
			iconTexture1.SetPrayerImage( maker, info );
			iconTexture2.SetPrayerImage( maker, info );
			raceIcon.SetRaceType( info.raceType );
			labelCatchCopy.text = maker.GetPrayerText( info.prayerResourceInfo, PrayerTextType.CatchCopy );
			labelName.text = info.name;
			labelMessage.text = maker.GetPrayerVoiceText( info.prayerResourceInfo, prayerVoiceType );
			// Kept for voice lookups during show and on portrait taps.
			characterDataMaker = maker;

			// Must follow the prayerInfo assignment, because UpdateRarity reads the rarity from
			// it.
			UpdateRarity();
		}

		/// <summary>
		/// 表示ボタンのスタイルを設定する
		/// </summary>
		public void SetButtonStyle( ButtonStyle style )
		{
			// OK is visible in both styles; Retry only with OKRetry.
			uiOKButton.gameObject.SetActive( style == ButtonStyle.OK || style == ButtonStyle.OKRetry );
			uiRetryButton.gameObject.SetActive( style == ButtonStyle.OKRetry );
		}

		/// <summary>
		/// 有効を設定する
		/// </summary>
		/// <param name="flg">有効にする場合はtrue</param>
		public void SetEnabled( bool flg )
		{
			// The mapping is inverted: disabling shows the DialogTouch collider and enabling
			// clears it.
			if( flg == false )
			{
				dialogTouch.ShowCollider();
			}
			else
			{
				dialogTouch.ClearCollider();
			}
		}

		/// <summary>
		/// ダイアログの表示
		/// </summary>
		public void Show( Prirerex.DialogParent parent )
		{
			dialog.Show( parent );
		}

		/// <summary>
		/// ダイアログの終了
		/// </summary>
		public void HideAndDestroy()
		{
			// Listeners are cleared first so presses during the close animation are not reported.
			onSelected = null;	// 後は閉じるだけ
			dialog.HideAndDestroy();
		}

		#endregion
		#region PrivateMethod

		#region Event

		/// <summary>
		/// 確認ボタン押下時
		/// </summary>
		void OnClickOKButton()
		{
			if( onSelected != null ) {
				onSelected( ButtonType.OK );
			}
		}

		/// <summary>
		/// 再挑戦ボタン押下時
		/// </summary>
		void OnClickRetryButton()
		{
			if( onSelected != null ) {
				onSelected( ButtonType.Retry );
			}
		}

		#endregion

		#region Update

		/// <summary>
		/// Stars star1 to star5 are active up to the rarity, so rarity 3 lights star1 to star3.
		/// Exactly one ring, the one matching the rarity, is active. Children that are not found
		/// are skipped, and a rarity outside 1 to 5 lights no ring.
		/// </summary>
		void UpdateRarity()
		{
			GameObject raritycnt = Prirerex.Util.Find( gameObject, "Rarity" );
			for( int rarity = 1; rarity <= 5; rarity++ ) {
				GameObject star = Prirerex.Util.Find( raritycnt, "star" + rarity, false );
				if( star != null ) {
					star.SetActive( (int)prayerInfo.rarity >= rarity );
				}
			}

			raritycnt = Prirerex.Util.Find( gameObject, "RarityRing" );
			for( int rarity = 1; rarity <= 5; rarity++ ) {
				GameObject star = Prirerex.Util.Find( raritycnt, "rarity" + rarity + "rarityRing", false );
				if( star != null ) {
					star.SetActive( rarity == (int)prayerInfo.rarity );
				}
			}
		}

		/// <summary>
		/// Replays the voice only when the previous one has finished, so taps do not stack voices.
		/// </summary>
		void OnClickCharacterImage()
		{
			if( Prirerex.SoundUtil.IsPlaying( voiceSerial ) == false )
			{
				if( prayerInfo.hasVoice )
				{
					AudioClip voice = characterDataMaker.GetPrayerVoice( prayerInfo.prayerResourceInfo, prayerVoiceType );
					voiceSerial = Prirerex.SoundUtil.PlayVoice( voice );
					voiceIcon.SetVoiceSerial( voiceSerial );
				}
			}
		}

		#endregion
		#endregion

		#region Make

		/// <summary>
		/// インスタンスを作る
		/// </summary>
		public static ResultPrayerImageDialog MakeDialog()
		{
			GameObject prefab = Prirerex.Util.ResourceInstantiate<GameObject>( "ActionPart/Prefab/Dialog/Result/ResultPrayerImageDialog" );
			return Prirerex.Util.GetComponent<ResultPrayerImageDialog>( prefab );
		}

		#endregion
	}
}
