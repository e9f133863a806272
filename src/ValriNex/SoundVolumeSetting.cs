using Prirerex;
using Game;

namespace ValriNex
{
	/// <summary>
	/// Sound volumes of the action part. They are kept in the game's saved sound settings
	/// (SoundVolumePrefs), so both screens share one set of values.
	/// </summary>
	public static class SoundVolumeSetting
	{
		public static float seVolume
		{
			get { return SoundVolumePrefs.seVolume; }
			set { SoundVolumePrefs.seVolume = value; }
		}

		public static float bgmVolume
		{
			get { return SoundVolumePrefs.bgmVolume; }
			set { SoundVolumePrefs.bgmVolume = value; }
		}

		public static float voiceVolume
		{
			get { return SoundVolumePrefs.voiceVolume; }
			set { SoundVolumePrefs.voiceVolume = value; }
		}

		/// <summary>
		/// Sets the saved volumes to the sound players; a muted kind plays at 0.
		/// </summary>
		public static void ApplyVolumeToSoundUtil()
		{
			SoundUtil.seVolume = SoundVolumePrefs.seMute ? 0f : seVolume;
			SoundUtil.bgmVolume = SoundVolumePrefs.bgmMute ? 0f : bgmVolume;
			SoundUtil.voiceVolume = SoundVolumePrefs.voiceMute ? 0f : voiceVolume;
		}
	}
}
