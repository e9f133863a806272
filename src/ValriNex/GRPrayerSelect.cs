/*
 * One prayer entry in the gacha result scroll list. It shows the race icon, image, rarity stars
 * and new marker, and lets the player toggle whether the prayer is dropped: isSelected true means
 * kept. The drop button switches it to false and the back button to true, and each raises onChange
 * with the new state. The image tween plays forward when dropped and in reverse when kept, and
 * button interactivity comes from isSelected together with an outside enable flag. The click
 * handlers ignore clicks while prayerInfo is null, so they do nothing until SetPrayer runs.
 */
namespace ValriNex
{
	using UnityEngine;
	using Prirerex;
	using System;

	public class GRPrayerSelect : MonoBehaviour 
	{
		[PrayerVoiceTypeUI]
		[Header("祈り人見捨てるときに再生するボイス")]
		public PrayerVoiceType	dropPlayerVoice;
		
		//==================================================
		//private.
		//==================================================

		private RaceIcon            raceIcon;
		private CharacterImage		characterImage;

		private InvokeTweeners		itemsTweeners;
		private InvokeTweeners		imageTweeners;

		private UIButton			btnDrop;
		private UIButton			btnBack;
		private UIButton			btnDetail;
		private bool				buttonEnabledFlg;
		
		private CharacterDataMaker	characterDataMaker;
		
		//==================================================
		//public.
		//==================================================

		public event Action<bool, PrayerInfo> onChange;
		public event Action<PrayerInfo> onDetail;
		

		void Awake()
		{
			raceIcon = Prirerex.Util.FindAndGetComponent<RaceIcon>(gameObject, "Race");
			characterImage = Prirerex.Util.FindAndGetComponent<CharacterImage>(gameObject, "Image");
			imageTweeners = Prirerex.Util.AddComponentIfNotExist<InvokeTweeners>(characterImage.gameObject);

			// Starts enabled and selected, so the first SetSelect(true) from SetPrayer returns
			// early and plays no tween.
			buttonEnabledFlg = true;
			isSelected = true;
			btnDrop = Prirerex.Util.FindAndGetComponent<UIButton>(gameObject, "ButtonDrop");
			btnDetail = Prirerex.Util.FindAndGetComponent<UIButton>(gameObject, "ButtonDetail");
			btnBack = Prirerex.Util.FindAndGetComponent<UIButton>(gameObject, "ButtonBack");
			btnBack.isEnabled = false; //最初はフォワードだからリバースは押せない.
			// EventDelegate.Set replaces any delegates already on each button's onClick list, so
			// repeated setup does not stack handlers.
			EventDelegate.Set(btnDrop.onClick, OnClickPrayerDrop);
			EventDelegate.Set(btnBack.onClick, OnClickPrayerBack);
			EventDelegate.Set(btnDetail.onClick, OnClickPrayerDetail);
			

			itemsTweeners = Prirerex.Util.AddComponentIfNotExist<InvokeTweeners>(Prirerex.Util.Find(gameObject, "Items"));
			
		}

		/// <summary>祈り人を設定</summary>
		public void SetPrayer(CharacterDataMaker maker, PrayerInfo info)
		{
			this.characterDataMaker = maker;
			this.prayerInfo = info;
			// Resets to kept before filling in data, so a reused entry does not carry a drop state
			// over to a new prayer.
			SetSelect(true);

			raceIcon.SetRaceType(this.prayerInfo.raceType);
			characterImage.SetPrayerImage(maker, info);
			UpdateRarity();

			Util.Find(gameObject, "NewIcon").SetActive(info.newFlg);
		}

		/// <summary>分解する/しない</summary>
		public void SetSelect(bool flg)
		{
			// Asking for the current state does nothing, so the tween is not replayed and the
			// buttons are left as they are.
			if(flg == isSelected) {
				return;
			}

			if(flg == false) {
				imageTweeners.PlayFoward();
			}
			else {
				imageTweeners.PlayReverse();
			}

			isSelected = flg;

			// The buttons are refreshed after isSelected changes, because UpdateButtonEnabled
			// reads it.
			UpdateButtonEnabled();
		}

		/// <summary>戻すボタンとかがインタラクトするかどうか</summary>
		public void SetButtonEnabled(bool flg)
		{
			buttonEnabledFlg = flg;
			UpdateButtonEnabled();
		}

		/// <summary>イベント削除とか、クラス破棄時に書いておく</summary>
		public void Clear()
		{
			characterImage.Clear();
			// With prayerInfo null, all three click handlers return early until SetPrayer runs
			// again.
			prayerInfo = null;
			//参照を消すだけ。スクロールビューから削除されるわけではないから、
			//クラス破棄するときはこっちでイベントも削除しておく.
			onChange = null;
			onDetail = null;
		}

		/// <summary>UICenterOnClickを削除</summary>
		public void DisableCenterOnClick()
		{
			UICenterOnClick [] cs = gameObject.GetComponentsInChildren<UICenterOnClick>();
			for(int i=0; i<cs.Length; ++i) {
				// Removing UICenterOnClick stops a click on this entry from centring the scroll
				// view on it.
				Destroy(cs[i]);
			}
		}


		//==================================================
		//property
		//==================================================

		public bool isSelected { get; private set; }
		public PrayerInfo prayerInfo { get; private set; }


		//==================================================
		//private method
		//==================================================

		private void UpdateButtonEnabled()
		{
			// Drop is clickable only while the entry is kept and enabled, and back only while it
			// is dropped and enabled. E.g. isSelected false with the flag true turns drop off and
			// back on; with the flag false, both are off.
			btnDrop.isEnabled = isSelected && buttonEnabledFlg ? true : false;
			btnBack.isEnabled = (isSelected == false) && buttonEnabledFlg? true : false;
		}


		/// <summary>レアリティ画像表示/非</summary>
		private void UpdateRarity()
		{
			GameObject rarityParent = Prirerex.Util.Find(gameObject, "Rarity");
			// The enum is cast to a star count expected to be 1 to 5.
			int nRarity = (int)prayerInfo.rarity;

			//nRarityには★１〜５、なので表示しないやつ判定する.
			for(int i=1; i<=5; ++i) {
				// Star i is shown when the rarity is at least i, e.g. rarity 3 shows star1 to
				// star3 and hides star4 and star5. A null lookup is skipped.
				GameObject star = Util.Find(rarityParent, "star" + i, false);
				if(star != null) {
					star.SetActive(nRarity >= i);
				}
			}		
		}

		/// <summary>祈り人捨てボタン</summary>
		private void OnClickPrayerDrop()
		{
			if(prayerInfo == null) {
				return;
			}

			//音声止めて
			SoundUtil.StopVoiceAll();
			//祈り人見捨てるボイス
			SoundUtil.PlayVoice(characterDataMaker.GetPrayerVoice(prayerInfo.prayerResourceInfo, dropPlayerVoice), 0f);

			//捨てることになった
			SetSelect(false);
			//イベント通知
			if(onChange != null) {
				// Listeners get the state after the change, which here is always false.
				onChange(isSelected, prayerInfo);
			}
		}

		/// <summary>祈り人捨てボタン解除</summary>
		private void OnClickPrayerBack()
		{
			if(prayerInfo == null) {
				return;
			}

			//捨てないことになった.
			SetSelect(true);
			//イベント通知
			if(onChange != null) {
				// Here the state passed on is always true.
				onChange(isSelected, prayerInfo);
			}
		}

		/// <summary>祈り人の詳細を開く</summary>
		private void OnClickPrayerDetail()
		{
			if(prayerInfo == null) {
				return;
			}

			//イベント通知
			if(onDetail != null) {
				onDetail(prayerInfo);
			}
		}

		/// <summary>祈り人のボタンとか表示</summary>
		public void SetShowItems(bool flg)
		{
			if(flg) {
				itemsTweeners.PlayFoward();
			}
			else {
				itemsTweeners.PlayReverse();
			}
		}
	}
}
