/*
 * Stores the three volumes and three mute flags in PlayerPrefs and reads them back on every
 * property access, keeping no cached copy. Volumes are clamped to 0–1 on write and read as 0.25
 * when a key has never been written. Mute flags are stored as 1 or 0 and read as off by default.
 */
using UnityEngine;

namespace Game {
	/// <summary>音量設定セーブデータアクセス</summary>
	public static class SoundVolumePrefs
	{
		const string VOICE_VOLUME_KEY = "VolumeVoice";
		const string BGM_VOLUME_KEY = "VolumeBGM";
		const string SE_VOLUME_KEY = "VolumeSE";
		
		const string VOICE_MUTE_KEY = "MuteVoice";
		const string BGM_MUTE_KEY = "MuteBGM";
		const string SE_MUTE_KEY = "MuteSE";
		
		/// <summary>初期値</summary>
		const float DEFAULT_VOLUME = 0.25f;
		
		/// <summary>最小値</summary>
		public const float VOLUME_MIN = 0f;
		/// <summary>最大値</summary>
		const float VOLUME_MAX = 1f;
		
		/// <summary>MUTE ON</summary>
		const int MUTE_ON = 1;
		/// <summary>MUTE OFF</summary>
		const int MUTE_OFF = 0;

		#region write/read
		
		static float GetFloat(string key)
		{
			// A key that was never written reads as 0.25, so every channel starts at 25％ until a
			// value is saved.
			return PlayerPrefs.GetFloat(key, DEFAULT_VOLUME);
		}
		
		static void SetFloat(string key, float value)
		{
			// Out-of-range values are clamped, so setting 1.3 stores 1 and setting -0.2 stores 0.
			PlayerPrefs.SetFloat(key, Prirerex.Util.Clamp(value, VOLUME_MIN, VOLUME_MAX));
		}

		static bool GetMute(string key)
		{
			// Only a stored 1 counts as muted; any other stored integer reads as unmuted.
			return PlayerPrefs.GetInt(key, MUTE_OFF) == MUTE_ON;
		}

		static void SetMute(string key, bool value)
		{
			PlayerPrefs.SetInt(key, value? MUTE_ON : MUTE_OFF);
		}

		#endregion
			
		#region properties

		/// <summary>ボイスの再生音量</summary>
		public static float voiceVolume
		{
			get { return GetFloat(VOICE_VOLUME_KEY); }
			set { SetFloat(VOICE_VOLUME_KEY, value); }
		}
		/// <summary>BGMの再生音量</summary>
		public static float bgmVolume
		{
			get { return GetFloat(BGM_VOLUME_KEY); }
			set { SetFloat(BGM_VOLUME_KEY, value); }
		}
		/// <summary>SEの再生音量</summary>
		public static float seVolume
		{
			get { return GetFloat(SE_VOLUME_KEY); }
			set { SetFloat(SE_VOLUME_KEY, value); }
		}
	
		/// <summary>ボイスのミュート</summary>
		public static bool voiceMute
		{
			get { return GetMute(VOICE_MUTE_KEY); }
			set { SetMute(VOICE_MUTE_KEY, value); }
		}
		/// <summary>BGMのミュート</summary>
		public static bool bgmMute
		{
			get { return GetMute(BGM_MUTE_KEY); }
			set { SetMute(BGM_MUTE_KEY, value); }
		}
		/// <summary>SEのミュート</summary>
		public static bool seMute
		{
			get { return GetMute(SE_MUTE_KEY); }
			set { SetMute(SE_MUTE_KEY, value); }
		}

		/// <summary>設定保存値を全て初期状態に</summary>
		public static void SetDefault()
		{
			// Writes the defaults explicitly through the setters instead of deleting keys, so all
			// six keys hold values after a reset.
			voiceVolume = DEFAULT_VOLUME;
			bgmVolume = DEFAULT_VOLUME;
			seVolume = DEFAULT_VOLUME;
			
			voiceMute = false;
			bgmMute = false;
			seMute = false;
		}
		
		#endregion
	}
}
