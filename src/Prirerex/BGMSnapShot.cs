using UnityEngine;

namespace Prirerex
{
	/// <summary>
	/// Record of the playing BGM, to go back to it later with SoundUtil.PlayBGMSnapShot.
	/// </summary>
	public class BGMSnapShot
	{
		/// <summary>
		/// Clip last played with PlayBGM.
		/// </summary>
		public AudioClip lastPlayBGM;

		public bool lastPlayBGMLoop;

		/// <summary>
		/// Last split BGM played (first half, second half).
		/// </summary>
		public AudioClip lastPlaySeparatedBGM1;
		public AudioClip lastPlaySeparatedBGM2;

		/// <summary>
		/// Whether a split BGM was playing.
		/// </summary>
		public bool separated;

		public BGMSnapShot Clone()
		{
			return (BGMSnapShot)MemberwiseClone();
		}
	}
}
