/*
 * Detail dialog for one prayer. Show stores the prayer, the data maker and a callback, fills the
 * gene, life seed, passive skill, portrait, name and episode views, and then opens the dialog.
 * OnDialogShowAnimationEnd, and any tap on the portrait while this dialog's voice is not playing,
 * stop every playing voice, play the prayer's voice if it has one, and pass its line to the voice
 * message parent. OnDialogHideAnimationStart stops that voice. The back button runs the callback
 * once, while HideAndDestroy drops the callback without calling it.
 */
using System;
using UnityEngine;
using Prirerex;

namespace ValriNex
{
	/// <summary>
	/// 祈り人をタッチした時の詳細ダイアログ.
	/// </summary>
	[RequireComponent(typeof(Dialog))]
	public class GRPrayerDetailDialog : MonoBehaviour
	{
		void Awake() {
			this.labelEpisode = Util.FindAndGetComponent<UILabel>(this.gameObject,"LabelEpisode",true);
			this.voiceIcon = Util.FindAndGetComponent<VoiceIcon>(this.gameObject,"VoiceIcon",true);
			this.dialog = Util.GetComponent<Dialog>(this.gameObject,true);

			EventDelegate.Set(Util.FindAndGetComponent<UIButton>(this.gameObject,"ButtonBack",true).onClick,this.OnBackButton);

			// Added when the prefab lacks one; SetEnabled only toggles its collider.
			this.dialogTouch = Util.AddComponentIfNotExist<DialogTouch>(this.gameObject);

			this.voiceMessageParent = Util.FindAndGetComponent<GRDetailVoiceMessageParent>(this.gameObject,"VoiceMessageParent",true);
		}

		[PrayerVoiceTypeUIAttribute]
		[UnityEngine.Header("祈り人をタッチしたときに発生するボイス")]
		public PrayerVoiceType prayerVoiceType = PrayerVoiceType.Select;

		private void OnDialogShowAnimationEnd() {
			this.PlayVoiceAndShowTest();
		}

		private void OnDialogHideAnimationStart() {
			SoundUtil.Stop(this.voiceSerial);
		}

		/// <summary>
		/// Show the specified dlgparent, maker, prayer and endaction.
		/// </summary>
		/// <param name="dlgparent">Dlgparent.</param>
		/// <param name="maker">Maker.</param>
		/// <param name="prayer">Prayer.</param>
		/// <param name="endaction">Endaction.</param>
		public void Show(DialogParent dlgparent, CharacterDataMaker maker, PrayerInfo prayer, Action endaction) {
			this.prayerInfo = prayer;
			this.endAction = endaction;
			this.characterDataMaker = maker;

			Util.FindAndGetComponent<GRPrayerDetailGene>(this.gameObject,"gene",true).SetGene(this.prayerInfo);
			this.SetLifeSeed();
			this.SetPassiveSkill();
			this.SetPrayerImage();
			this.SetName();
			this.SetEpisode();

			this.dialog.Show(dlgparent);
		}

		/// <summary>
		/// Passing false shows the DialogTouch collider; passing true clears it.
		/// </summary>
		public void SetEnabled(bool flg) {
			if (! flg) {
				this.dialogTouch.ShowCollider();
			}
			else {
				this.dialogTouch.ClearCollider();
			}
		}

		/// <summary>
		/// Hides the and destroy.
		/// </summary>
		public void HideAndDestroy() {
			this.endAction = null;

			this.dialog.HideAndDestroy();
		}

		private void OnBackButton() {
			
			if (this.endAction != null) {
				this.endAction();
				// Cleared after the call, so a second press of back does not run the callback
				// again.
				this.endAction = null;
			}
			this.dialog.HideAndDestroy();
		}

		private void SetLifeSeed() {

			// The numbered lookup only sets how many seed slots exist. Each sprite is then fetched
			// again by its two-digit name, seed01 for index 0.
			UISprite[] seeds = Util.FindComponentsNumbering<UISprite>(this.gameObject,"seed/seed{0:D02}",true);

			for (int index = 0; index <seeds.Length; ++index) {

				// Example: with lifeSeedMax 3 and lifeSeedCount 2, seed01 to seed03 are shown,
				// seed01 and seed02 are lit and the rest are hidden. The effect shows only on a
				// lit seed whose IsLifeSeedFlash is true.
				UISprite sprite = Util.FindAndGetComponent<UISprite>(this.gameObject,string.Format("seed/seed{0:D02}",index+1),true);
				GameObject effect = Util.Find(sprite.gameObject,"effect",true);

				// 表示すべきレベルかを判定して表示を切り替える
				sprite.gameObject.SetActive(index < this.prayerInfo.lifeSeedMax);
				
				// 点灯すべきか点灯しないべきか
				sprite.spriteName = index <  this.prayerInfo.lifeSeedCount ? "chigiri_heart_on2" : "chigiri_heart_off2";

                // エフェクトを出す
                effect.gameObject.SetActive(index < this.prayerInfo.lifeSeedCount && this.prayerInfo.IsLifeSeedFlash(index));
			}

		}

		private void SetPassiveSkill() {
			GameObject go = Util.Find(this.gameObject,"FG/passive",true);
			Util.FindAndGetComponent<UILabel>(go,"label_name",true).text = this.prayerInfo.skillInfo.name;
			Util.FindAndGetComponent<UILabel>(go,"label_detail",true).text = this.prayerInfo.skillInfo.description;
		}

		private void SetPrayerImage() {
	        GameObject prayerObj = Prirerex.Util.Find(this.gameObject, "FG/prayer", true);
			Prirerex.Util.FindAndGetComponent<CharacterImage>(prayerObj,"char",true).SetPrayerImage(this.characterDataMaker,this.prayerInfo);
			Util.GetCompontInChildren<UIButton>(prayerObj,true).onClick.Add(new EventDelegate(this.OnClickPrayerImage));
		}

		private void SetName() {
			GameObject fgObj = Util.Find(this.gameObject,"FG",true);
            Prirerex.Util.FindAndGetComponent<UILabel>(fgObj, "label_prayer_name", true).text = this.prayerInfo.name;
		}

		private void OnClickPrayerImage() {
			if (SoundUtil.IsPlaying(this.voiceSerial)) {
				return;
			}

			this.PlayVoiceAndShowTest();
		}

		private void PlayVoiceAndShowTest() {

			// 再生中のボイスをすべて止める
			SoundUtil.StopVoiceAll();

			// ボイスを持つなら再生、持たないならスルー
			if (this.prayerInfo.hasVoice) {
				AudioClip clip = this.characterDataMaker.GetPrayerVoice(this.prayerInfo.prayerResourceInfo, this.prayerVoiceType);
				// The serial identifies this playback, so taps and OnDialogHideAnimationStart can
				// test or stop it. When the prayer has no voice, the serial keeps its previous
				// value.
				this.voiceSerial = SoundUtil.PlayVoice(clip);

				this.voiceIcon.SetVoiceSerial(this.voiceSerial);
			}

			// セリフ表示
			string text = this.characterDataMaker.GetPrayerVoiceText(this.prayerInfo.prayerResourceInfo, this.prayerVoiceType);
			// The line of text is shown even when the prayer has no voice clip.
			this.voiceMessageParent.ShowMessage(text);
		}

		private void SetEpisode() {
			this.labelEpisode.text = this.characterDataMaker.GetPrayerText(this.prayerInfo.prayerResourceInfo,PrayerTextType.Episode);
		}

		/// <summary>
		/// プレハブからダイアログをつくる
		/// </summary>
		/// <returns>The dialog.</returns>
		public static GRPrayerDetailDialog MakeDialog()
		{
			// Loads the detail prefab from Resources and returns the component on its root object.
			GameObject go = Util.ResourceInstantiate<GameObject>("ActionPart/Prefab/Dialog/Gacha/GachaPrayerDetail",true);
			return Util.GetComponent<GRPrayerDetailDialog>(go,true);
		}

		private Dialog dialog;
		private System.Action endAction;

		private UILabel labelEpisode;

		private PrayerInfo prayerInfo;
		private CharacterDataMaker characterDataMaker;

		// コントロール群
		private GRDetailVoiceMessageParent voiceMessageParent;

		// ダイアログ上のタッチを拾うのに必要
		private DialogTouch dialogTouch;

		private VoiceIcon voiceIcon;
		/// <summary>
		/// 0 until a voice has been played; passed to SoundUtil to check or stop that playback.
		/// </summary>
		private int voiceSerial;

	}
}
