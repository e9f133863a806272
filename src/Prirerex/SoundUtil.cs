/*
 * Plays sound through one shared SoundPlayer component that is created on first use and kept for
 * the whole run. Every call goes through GetSoundPlayer, which runs Initialize: outside play mode
 * no player is made, so calls do nothing and return -1, false, 0 or null. A null clip is handled
 * the same way. Play methods return an int serial from the player, and IsPlaying, Stop, GetVolume
 * and SetVolume take that serial to reach one sound. BGM transitions and fades treat a negative
 * duration as a request for DefaultFadeOutDuration.
 */
using UnityEngine;

namespace Prirerex
{
	/// <summary>
	/// SoundPlayerのそれぞれのコンポーネントへアクセスするためのインスタンスを
	/// この場所で作って管理してもらう感じ
	/// サウンドまわりはいろいろ作ったけど結局ここが一番つかいやすい感じになった
	/// </summary>
	public static class SoundUtil
	{
		/// <summary>
		/// The one shared player. It stays null until Initialize runs in play mode.
		/// </summary>
		private static SoundPlayer soundPlayer = null;
		/// <summary>
		/// Set once the player object has been built. Together with the null check below, it stops
		/// Initialize from creating a second SoundPlayer GameObject.
		/// </summary>
		private static bool componentMadeFlg = false;

		/// <summary>
		/// 無音にするときのデフォルトフェードアウト時間。
		/// </summary>
		public static float DefaultFadeOutDuration = 0.5f;

		//////////////////////////////////////////////////////////////////

		public static void Initialize()
		{
			if(componentMadeFlg == true)
				return;

			if(soundPlayer != null)
				return;

			// In edit mode nothing is created, so GetSoundPlayer returns null and every wrapper
			// falls back to its empty result.
			if(Application.isPlaying == false)
				return;

			soundPlayer = new GameObject("SoundPlayer").AddComponent<SoundPlayer>();
			// Keeps the player, and the sounds it owns, alive across scene loads.
			GameObject.DontDestroyOnLoad(soundPlayer.gameObject);
			componentMadeFlg = true;
		}

		//////////////////////////////////////////////////////////////////
		// SE

		public static int PlaySE(AudioClip clip, float delay = 0.0f)
		{
			// -1 is the "nothing played" serial. Callers passing it on to IsPlaying or Stop reach
			// the player with that value.
			if(GetSoundPlayer() == null || clip == null)
				return -1;

			// The same player call serves PlayLoopSE; only the loop flag differs (false here, true
			// there).
			return GetSoundPlayer().PlaySE(clip, false, delay);
		}

		public static int PlayLoopSE(AudioClip clip, float delay = 0.0f)
		{
			if(GetSoundPlayer() == null || clip == null)
				return -1;

			return GetSoundPlayer().PlaySE(clip, true, delay);
		}

		public static void StopSEAll()
		{
			if(GetSoundPlayer() == null)
				return;

			GetSoundPlayer().StopSEAll();

		}

		/// <summary>
		/// As with the other volume properties, the getter reads 0 and the setter drops the value
		/// when there is no player.
		/// </summary>
		public static float seVolume {
			get{
				if(GetSoundPlayer() == null)
					return 0.0f;

				return GetSoundPlayer().seVolume;
			}

			set{
				if(GetSoundPlayer() == null)
					return;

				GetSoundPlayer().seVolume = value;
			}

		}

		//////////////////////////////////////////////////////////////////
		// Hit

		public static int PlayHit(AudioClip clip, float delay = 0.0f)
		{
			if(GetSoundPlayer() == null || clip == null)
				return -1;

			return GetSoundPlayer().PlayHit(clip, false, delay);
		}

		public static int PlayLoopHit(AudioClip clip, float delay = 0.0f)
		{
			if(GetSoundPlayer() == null || clip == null)
				return -1;

			return GetSoundPlayer().PlayHit(clip, true, delay);
		}

		public static void StopHitAll()
		{
			if(GetSoundPlayer() == null)
				return;

			GetSoundPlayer().StopHitAll();
		}

		public static float hitVolume {

			get{
				if(GetSoundPlayer() == null)
					return 0.0f;

				return GetSoundPlayer().hitVolume;
			}

			set{
				if(GetSoundPlayer() == null)
					return;

				GetSoundPlayer().hitVolume = value;
			}
		}

		//////////////////////////////////////////////////////////////////
		// Voice

		public static int PlayVoice(AudioClip clip, float delay = 0.0f)
		{
			if(GetSoundPlayer() == null)
				return -1;

			// The clip is checked after the player, but either null gives the same -1.
			if(clip == null)
				return -1;

			return GetSoundPlayer().PlayVoice(clip, false, delay);
		}

		public static int PlayLoopVoice(AudioClip clip, float delay = 0.0f)
		{
			if(GetSoundPlayer() == null)
				return -1;

			if(clip == null)
				return -1;

			return GetSoundPlayer().PlayVoice(clip, true, delay);
		}

		public static void StopVoiceAll()
		{
			if(GetSoundPlayer() == null)
				return;

			GetSoundPlayer().StopVoiceAll();
		}

		public static float voiceVolume {

			get{
				if(GetSoundPlayer() == null)
					return 0.0f;

				return GetSoundPlayer().voiceVolume;
			}

			set{
				if(GetSoundPlayer() == null)
					return;

				GetSoundPlayer().voiceVolume = value;
			}
		}

		//////////////////////////////////////////////////////////////////
		// BGM タイミング

		/// <summary>
		/// BGMを再生する
		/// </summary>
		/// <returns>The BGM.</returns>
		public static int PlayBGM(AudioClip clip, bool loop = false)
		{
			// loop defaults to false, so BGM plays once unless the caller asks for looping.
			if(GetSoundPlayer() == null || clip == null)
				return -1;

			return GetSoundPlayer().PlayBGM(clip, loop);
		}

		/// <summary>
		/// ２つに分かれたBGMを再生する。　前半 後半
		/// </summary>
		public static void PlaySeparatedBGM(AudioClip clip1, AudioClip clip2)
		{
			
			if(GetSoundPlayer() == null)
				return;

			if(clip1 == null || clip2 == null)
				return;

			// Both halves must be non-null, otherwise nothing plays.
			GetSoundPlayer().PlaySeparatedBGM(clip1, clip2);
		}

		/// <summary>
		/// まだ再生してない場合だけbgmを再生する
		/// </summary>
		public static void PlayBGMIfNotPlaying(AudioClip clip, bool loop = false)
		{
			if(GetSoundPlayer() == null || clip == null)
				return;

			// The clip is checked against the current BGM first, so calling this again with the
			// same clip keeps the track going instead of restarting it.
			if(IsPlayingAudioClipBGM(clip) == false){
				GetSoundPlayer().PlayBGM(clip, loop);
			}

		}

		public static BGMSnapShot GetBGMSnapShot()
		{
			if(GetSoundPlayer() == null)
				return null;

			return GetSoundPlayer().GetBGMSnapShot();
		}

		public static void PlayBGMSnapShot(BGMSnapShot shot)
		{
			if(GetSoundPlayer() == null || shot == null)
				return;

			GetSoundPlayer().PlayBGMSnapShot(shot);
		}

		public static void StopBGM()
		{
			if(GetSoundPlayer() == null)
				return;

			GetSoundPlayer().StopBGM();
		}

		//////////////////////////////////////////////////////////////////
		// 検査

		public static void StopAll()
		{
			if(GetSoundPlayer() == null)
				return;

			GetSoundPlayer().StopAll();
		}

		public static bool IsPlayingAudioClipBGM(AudioClip clip)
		{
			if(GetSoundPlayer() == null || clip == null)
				return false;

			return GetSoundPlayer().IsPlayingAudioClipBGM(clip, false);
		}

		public static bool IsPlayingAudioClip(AudioClip clip)
		{
			if(GetSoundPlayer() == null || clip == null)
				return false;

			return GetSoundPlayer().IsPlayingAudioClip(clip, false);
		}

		public static bool IsPlayingSeparatedAudioClipBGM(AudioClip clip1, AudioClip clip2)
		{
			if(GetSoundPlayer() == null)
				return false;

			if(clip1 == null || clip2 == null)
				return false;

			// A separated pair counts as playing only when both clips match the last separated
			// pair recorded in the snapshot (compared with SoundChannel.SimilarAudioClip), and at
			// least one half is currently playing as BGM.
			BGMSnapShot snap = GetSoundPlayer().GetBGMSnapShot();

			if(SoundChannel.SimilarAudioClip(snap.lastPlaySeparatedBGM1, clip1) == false)
				return false;

			if(SoundChannel.SimilarAudioClip(snap.lastPlaySeparatedBGM2, clip2) == false)
				return false;

			return IsPlayingAudioClipBGM(clip1) || IsPlayingAudioClipBGM(clip2);
		}

		//////////////////////////////////////////////////////////////////
		// BGM 演出込み
		//
		// サウンドを一括管理するいいやり方が思いつかないのでここで見通しを良くしとく

		public static void NextBGM(
			AudioClip clip,
			bool loop = false,
			float duration = -1.0f
			)
		{
			if(GetSoundPlayer() == null || clip == null)
				return;


			// Only negative values are replaced; 0 is passed through as given.
			if(duration < 0.0f)
			{
				duration = DefaultFadeOutDuration;
			}

			GetSoundPlayer().NextBGM(clip, loop, duration);
		}

		public static void NextSeparatedBGM(AudioClip clip1, AudioClip clip2, float duration = -1.0f)
		{
			if(GetSoundPlayer() == null || clip1 == null || clip2 == null)
				return;


			if(duration < 0.0f)
			{
				duration = DefaultFadeOutDuration;
			}

			GetSoundPlayer().NextSeparatedBGM(clip1, clip2, duration);
		}
			
		public static void NextSnapShotBGM(BGMSnapShot snap, float duration = -1.0f)
		{
			
			if(GetSoundPlayer() == null)
				return;

			if(duration < 0.0f)
			{
				duration = DefaultFadeOutDuration;
			}
			
			GetSoundPlayer().NextSnapShotBGM(snap,duration);
		}

		/// <summary>
		/// 現在再生しているBGMをフェードアウトする
		/// </summary>
		public static void FadeOutBGM(float duration, System.Action endfadeout)
		{
			
			if(GetSoundPlayer() == null)
				return;
			
			if(duration < 0.0f)
			{
				duration = DefaultFadeOutDuration;
			}

			// Without a player this returns before this line, so endfadeout is never invoked.
			GetSoundPlayer().FadeOutBGM(duration, endfadeout);
		}

		public static void FadeOutBGM(float duration = -1.0f)
		{
			// Keeps the -1 sentinel, so this overload fades over DefaultFadeOutDuration unless a
			// non-negative duration is given.
			FadeOutBGM(duration, null);
		}

		public static float bgmVolume{
			
			get{
				if(GetSoundPlayer() == null)
					return 0.0f;

				return GetSoundPlayer().bgmVolume;
			}
			
			set{
				if(GetSoundPlayer() == null)
					return;

				GetSoundPlayer().bgmVolume = value;
			}
		}
		
		public static float bgmPitch{
			
			get{
				// Like the volumes, pitch reads 0 when there is no player.
				if(GetSoundPlayer() == null)
					return 0.0f;

				return GetSoundPlayer().bgmPitch;
			}
			
			set{
				if(GetSoundPlayer() == null)
					return;

				GetSoundPlayer().bgmPitch = value;
			}
		}

		//////////////////////////////////////////////////////////////////
		
		public static bool IsPlaying(int serial)
		{
			if(GetSoundPlayer() == null)
				return false;
			
			// The serial comes from a Play method; the player resolves it to one sound.
			return GetSoundPlayer().IsPlaying(serial);
		}

		/// <summary>
		/// 一つのサウンドだけ止める。
		/// </summary>
		public static void Stop(int serial)
		{
			if(GetSoundPlayer() == null)
				return;
			
			GetSoundPlayer().Stop(serial);
		}

		public static float GetVolume(int serial)
		{
			if(GetSoundPlayer() == null)
				return 0.0f;
			
			return GetSoundPlayer().GetVolume(serial);
		}
		
		/// <summary>
		/// 一つのサウンドのボリュームを変える。
		/// </summary>
		public static void SetVolume(int serial, float volume)
		{
			if(GetSoundPlayer() == null)
				return;
			
			GetSoundPlayer().SetVolume(serial, volume);
		}

		//////////////////////////////////////////////////////////////////

		public static SoundPlayer GetSoundPlayer()
		{
			// Runs on every access. After the first creation, Initialize returns at its first
			// check.
			Initialize();
			return soundPlayer;
		}
	}
}
