/*
 * Runs the sound option dialog. Show finds the sliders, mute buttons and labels in the child
 * hierarchy and loads them from SoundVolumePrefs. It then wires every control so that each change
 * is written to SoundVolumePrefs and applied through UpdateVolumes. UpdateVolumes is the one place
 * that turns the stored volumes and mute flags into the volumes Prirerex.SoundUtil uses, and into
 * the label text, slider enablement and mute button visibility. Show must run before any control
 * is used, because it is the only method that fills the UI fields that UpdateVolumes and the
 * handlers read.
 */
using UnityEngine;

namespace Game {
	/// <summary>
	/// オプション設定ダイアログ
	/// </summary>
	[RequireComponent (typeof(Prirerex.Dialog))]
	public class OptionDialog : MonoBehaviour {
		/// <summary>
		/// Dialog component on the same object, filled in Awake and used to show and close this
		/// dialog.
		/// </summary>
		Prirerex.Dialog selfDialog;

		/// <summary>
		/// Filled by Show from the VolumeBgm, VolumeSe and VolumeVoice subtrees; they stay null
		/// until Show has run, so UpdateVolumes must not be called earlier.
		/// </summary>
		UISlider slider_bgm;
		UISlider slider_se;
		UISlider slider_voice;
		/// <summary>
		/// Mute button pairs; UpdateVolumes shows one button of each pair according to the stored
		/// mute flag.
		/// </summary>
		UIButton btn_bgm_mute_on;
		UIButton btn_se_mute_on;
		UIButton btn_voice_mute_on;
		UIButton btn_bgm_mute_off;
		UIButton btn_se_mute_off;
		UIButton btn_voice_mute_off;
		UILabel label_bgm;
		UILabel label_se;
		UILabel label_voice;

		/// <summary>コンストラクタ </summary>
		public OptionDialog()
		{
		}

		/// <summary>起動時処理</summary>
		void Awake()
		{
			// Prirerex.Dialog is guaranteed by RequireComponent, so this lookup is expected to find it.
			selfDialog = Prirerex.Util.GetComponent<Prirerex.Dialog>(this.gameObject);
		}

		/// <summary>戻るボタン</summary>
		void OnBtnReturn()
		{
			selfDialog.HideAndDestroy();
		}
		void Update()
		{
		}
		public void Show(Prirerex.DialogParent dialogparent)
		{
			this.gameObject.SetActive(true);

			//エリア外ボタン
			UIButton btn_area = Prirerex.Util.FindAndGetComponent<UIButton>(this.gameObject, "BlackBG");
			// Clicking the black backdrop outside the panel closes the dialog the same way as the
			// back button, but with the cancel sound.
			GeneUtil._EventDelegate.Set(btn_area.onClick, OnBtnReturn);
			GeneUtil.SetButtonSe(btn_area, GeneSound.SE.CANCEL, false);

			//戻るボタン
			UIButton btn_back = Prirerex.Util.FindAndGetComponent<UIButton>(this.gameObject, "Button/ButtonBack");
			GeneUtil._EventDelegate.Set(btn_back.onClick, OnBtnReturn);
			GeneUtil.SetButtonSe(btn_back, GeneSound.SE.CLICK, false);

			//デフォルトボタン
			UIButton btn_def = Prirerex.Util.FindAndGetComponent<UIButton>(this.gameObject, "Button/ButtonDefault");
			// SetDefault writes the prefs first. If the sliders' onChange handlers fire on these
			// assignments, they find the stored value already equal and store nothing new, so the
			// voice slider plays no sample voice here.
			GeneUtil._EventDelegate.Set(btn_def.onClick, () => {
				SoundVolumePrefs.SetDefault();
				this.slider_voice.value =  SoundVolumePrefs.voiceVolume;
				this.slider_bgm.value =  SoundVolumePrefs.bgmVolume;
				this.slider_se.value =  SoundVolumePrefs.seVolume;
				// Called explicitly so the effective volumes and labels follow the reset even when
				// no slider handler runs.
				UpdateVolumes();
			});
			GeneUtil.SetButtonSe(btn_def, GeneSound.SE.CLICK, false);

			//曲
			slider_bgm = Prirerex.Util.FindAndGetComponent<UISlider>(this.gameObject, "VolumeBgm/Slider");
			btn_bgm_mute_on = Prirerex.Util.FindAndGetComponent<UIButton>(this.gameObject, "VolumeBgm/ButtonMuteOn");
			btn_bgm_mute_off = Prirerex.Util.FindAndGetComponent<UIButton>(this.gameObject, "VolumeBgm/ButtonMuteOff");
			label_bgm = Prirerex.Util.FindAndGetComponent<UILabel>(this.gameObject, "VolumeBgm/labelVolume");

			//SE
			slider_se = Prirerex.Util.FindAndGetComponent<UISlider>(this.gameObject, "VolumeSe/Slider");
			btn_se_mute_on = Prirerex.Util.FindAndGetComponent<UIButton>(this.gameObject, "VolumeSe/ButtonMuteOn");
			btn_se_mute_off = Prirerex.Util.FindAndGetComponent<UIButton>(this.gameObject, "VolumeSe/ButtonMuteOff");
			label_se = Prirerex.Util.FindAndGetComponent<UILabel>(this.gameObject, "VolumeSe/labelVolume");

			//ボイス
			slider_voice = Prirerex.Util.FindAndGetComponent<UISlider>(this.gameObject, "VolumeVoice/Slider");
			btn_voice_mute_on = Prirerex.Util.FindAndGetComponent<UIButton>(this.gameObject, "VolumeVoice/ButtonMuteOn");
			btn_voice_mute_off = Prirerex.Util.FindAndGetComponent<UIButton>(this.gameObject, "VolumeVoice/ButtonMuteOff");
			label_voice = Prirerex.Util.FindAndGetComponent<UILabel>(this.gameObject, "VolumeVoice/labelVolume");
			
			// 設定値の読み込み
			slider_voice.value =  SoundVolumePrefs.voiceVolume;
			slider_bgm.value =  SoundVolumePrefs.bgmVolume;
			slider_se.value =  SoundVolumePrefs.seVolume;
			UpdateVolumes();

			GeneUtil._EventDelegate.Set(this.slider_voice.onChange, () => {
                
                // The comparison runs before the new value is stored, so the sample voice plays
                // only when the slider actually moves away from the saved value, not on every
                // onChange call.
                if (SoundVolumePrefs.voiceVolume != this.slider_voice.value)
                {
                    GeneAsset.FirstPrayerVoicePlay(1010);
                }

				SoundVolumePrefs.voiceVolume = this.slider_voice.value;
				UpdateVolumes();
			});

			GeneUtil._EventDelegate.Set(this.slider_bgm.onChange, () => {
				SoundVolumePrefs.bgmVolume = this.slider_bgm.value;
				UpdateVolumes();
			});
			
			GeneUtil._EventDelegate.Set(this.slider_se.onChange, () => {
				SoundVolumePrefs.seVolume = this.slider_se.value;
				UpdateVolumes();
			});

			// The MuteOn button is the one visible while the channel is muted, so clicking it
			// turns mute off; each MuteOff button does the reverse and turns mute on.
			GeneUtil._EventDelegate.Set(this.btn_voice_mute_on.onClick, () => {
				SetVoiceMute(false);
			});
		
			GeneUtil._EventDelegate.Set(this.btn_voice_mute_off.onClick, () => {
				SetVoiceMute(true);
			});

			GeneUtil._EventDelegate.Set(this.btn_bgm_mute_on.onClick, () => {
				SetBgmMute(false);
			});
		
			GeneUtil._EventDelegate.Set(this.btn_bgm_mute_off.onClick, () => {
				SetBgmMute(true);
			});

			GeneUtil._EventDelegate.Set(this.btn_se_mute_on.onClick, () => {
				SetSeMute(false);
			});
		
			GeneUtil._EventDelegate.Set(this.btn_se_mute_off.onClick, () => {
				SetSeMute(true);
			});

			this.selfDialog.Show(dialogparent);
		}

        void Start()
        {
        }

		/// <summary>
		/// Stores the voice mute flag and reapplies everything; the Bgm and Se variants below work
		/// the same way for their own channel.
		/// </summary>
		void SetVoiceMute(bool mute_on)
		{
			SoundVolumePrefs.voiceMute = mute_on;
			UpdateVolumes();
		}

		void SetBgmMute(bool mute_on)
		{
			SoundVolumePrefs.bgmMute = mute_on;
			UpdateVolumes();
		}

		void SetSeMute(bool mute_on)
		{
			SoundVolumePrefs.seMute = mute_on;
			UpdateVolumes();
		}

		/// <summary> 音量を更新 </summary>
		void UpdateVolumes()
		{
			// 実際に使われる音量値を更新
			Prirerex.SoundUtil.voiceVolume = (SoundVolumePrefs.voiceMute)? 0f : SoundVolumePrefs.voiceVolume;
			// A muted channel sends 0 to SoundUtil but keeps its stored volume, so unmuting
			// restores the earlier level: a muted BGM at 0.4 plays at 0 and returns to 0.4 when
			// unmuted.
			Prirerex.SoundUtil.bgmVolume = (SoundVolumePrefs.bgmMute)? 0f : SoundVolumePrefs.bgmVolume;
			Prirerex.SoundUtil.seVolume = (SoundVolumePrefs.seMute)? 0f : SoundVolumePrefs.seVolume;
			
			// UI表示の更新
			label_voice.text = SliderValueToVolumeText(SoundVolumePrefs.voiceVolume);
			// Labels show the stored volume even while the channel is muted, so a muted BGM at 0.4
			// still reads 40％.
			label_bgm.text = SliderValueToVolumeText(SoundVolumePrefs.bgmVolume);
			label_se.text = SliderValueToVolumeText(SoundVolumePrefs.seVolume);

			// The UIButton under each slider is disabled while its channel is muted; the lookup is
			// repeated on every update rather than cached.
			UIButton voice_slider_button = Prirerex.Util.GetCompontInChildren<UIButton>(
				this.slider_voice.gameObject);
			voice_slider_button.isEnabled = !SoundVolumePrefs.voiceMute;

			UIButton bgm_slider_button = Prirerex.Util.GetCompontInChildren<UIButton>(
				this.slider_bgm.gameObject);
			bgm_slider_button.isEnabled = !SoundVolumePrefs.bgmMute;

			UIButton se_slider_button = Prirerex.Util.GetCompontInChildren<UIButton>(
				this.slider_se.gameObject);
			se_slider_button.isEnabled = !SoundVolumePrefs.seMute;

			// Exactly one button of each mute pair is active at a time, chosen by the stored flag.
			this.btn_bgm_mute_on.gameObject.SetActive(SoundVolumePrefs.bgmMute);
			this.btn_bgm_mute_off.gameObject.SetActive(!SoundVolumePrefs.bgmMute);
			this.btn_se_mute_on.gameObject.SetActive(SoundVolumePrefs.seMute);
			this.btn_se_mute_off.gameObject.SetActive(!SoundVolumePrefs.seMute);
			this.btn_voice_mute_on.gameObject.SetActive(SoundVolumePrefs.voiceMute);
			this.btn_voice_mute_off.gameObject.SetActive(!SoundVolumePrefs.voiceMute);
		}

		/// <summary>スライダーの値を％表記の文字列に変換</summary>
		string SliderValueToVolumeText(float value)
		{
			// Multiplies by 100, truncates toward zero and right-aligns the number in three
			// characters: 0.25 gives " 25％", 1.0 gives "100％" and 0 gives "  0％".
			return string.Format("{0,3}％", (int)(value * 100f));
		}

		/// <summary> ダイアログを作る </summary>
		public static OptionDialog create()
		{
			// Instantiates the prefab at this resource path and returns its OptionDialog; the
			// caller must still call Show, which does all of the wiring.
			GameObject dialog_obj = Prirerex.Util.ResourceInstantiate<GameObject>("Dialog/Option/OptionDialog");
			var dlg = Prirerex.Util.GetComponent<OptionDialog>(dialog_obj);

			return dlg;
		}
	}
}
