using System;
using UnityEngine;

namespace Prirerex
{
	/// <summary>
	/// Plays sounds on SE, hit, voice and BGM channels; every sound has a serial unique across channels.
	/// Only one BGM plays; it can fade out into the next one, or play a BGM split into a first and a second half.
	/// </summary>
	public class SoundPlayer : MonoBehaviour
	{
		SoundChannel seChannel;
		SoundChannel hitChannel;
		SoundChannel voiceChannel;
		SoundChannel bgmChannel;

		int nextSerial;

		/// <summary>
		/// Serial and record of the current BGM.
		/// </summary>
		int bgmSerial = -1;
		BGMSnapShot bgmSnapShot = new BGMSnapShot();

		/// <summary>
		/// Waiting for the first half of a split BGM to end.
		/// </summary>
		bool waitSeparatedSecond;

		/// <summary>
		/// BGM fade out (not fading while the remaining time is 0 or less).
		/// </summary>
		float fadeDuration;
		float fadeRemain;
		float fadeStartVolume;
		Action fadeEndAction;

		float mBGMVolume = 1.0f;

		void Awake()
		{
			seChannel = new SoundChannel(gameObject, "SE");
			hitChannel = new SoundChannel(gameObject, "Hit");
			voiceChannel = new SoundChannel(gameObject, "Voice");
			bgmChannel = new SoundChannel(gameObject, "BGM");
		}

		//////////////////////////////////////////////////////////////////
		// SE, Hit, Voice

		public int PlaySE(AudioClip clip, bool loop, float delay)
		{
			return seChannel.Play(nextSerial++, clip, loop, delay);
		}

		public void StopSEAll()
		{
			seChannel.StopAll();
		}

		public float seVolume{
			get{ return seChannel.volume; }
			set{ seChannel.volume = value; }
		}

		public int PlayHit(AudioClip clip, bool loop, float delay)
		{
			return hitChannel.Play(nextSerial++, clip, loop, delay);
		}

		public void StopHitAll()
		{
			hitChannel.StopAll();
		}

		public float hitVolume{
			get{ return hitChannel.volume; }
			set{ hitChannel.volume = value; }
		}

		public int PlayVoice(AudioClip clip, bool loop, float delay)
		{
			return voiceChannel.Play(nextSerial++, clip, loop, delay);
		}

		public void StopVoiceAll()
		{
			voiceChannel.StopAll();
		}

		public float voiceVolume{
			get{ return voiceChannel.volume; }
			set{ voiceChannel.volume = value; }
		}

		//////////////////////////////////////////////////////////////////
		// BGM

		public int PlayBGM(AudioClip clip, bool loop)
		{
			bgmSnapShot.lastPlayBGM = clip;
			bgmSnapShot.lastPlayBGMLoop = loop;
			bgmSnapShot.separated = false;

			return StartBGM(clip, loop);
		}

		/// <summary>
		/// Plays the first half once, then loops the second half.
		/// </summary>
		public void PlaySeparatedBGM(AudioClip clip1, AudioClip clip2)
		{
			bgmSnapShot.lastPlaySeparatedBGM1 = clip1;
			bgmSnapShot.lastPlaySeparatedBGM2 = clip2;
			bgmSnapShot.separated = true;

			StartBGM(clip1, false);
			waitSeparatedSecond = true;
		}

		public BGMSnapShot GetBGMSnapShot()
		{
			return bgmSnapShot.Clone();
		}

		public void PlayBGMSnapShot(BGMSnapShot shot)
		{
			if(shot.separated){
				PlaySeparatedBGM(shot.lastPlaySeparatedBGM1, shot.lastPlaySeparatedBGM2);
			}
			else if(shot.lastPlayBGM != null){
				PlayBGM(shot.lastPlayBGM, shot.lastPlayBGMLoop);
			}
			else{
				StopBGM();
			}
		}

		public void StopBGM()
		{
			CancelFade();
			waitSeparatedSecond = false;
			bgmChannel.StopAll();
			bgmSerial = -1;
		}

		public void StopAll()
		{
			StopSEAll();
			StopHitAll();
			StopVoiceAll();
			StopBGM();
		}

		public bool IsPlayingAudioClipBGM(AudioClip clip, bool strict)
		{
			return bgmChannel.IsPlayingAudioClip(clip, strict);
		}

		public bool IsPlayingAudioClip(AudioClip clip, bool strict)
		{
			return seChannel.IsPlayingAudioClip(clip, strict)
				|| hitChannel.IsPlayingAudioClip(clip, strict)
				|| voiceChannel.IsPlayingAudioClip(clip, strict)
				|| bgmChannel.IsPlayingAudioClip(clip, strict);
		}

		/// <summary>
		/// Fades the current BGM out over duration, then plays the next one.
		/// </summary>
		public void NextBGM(AudioClip clip, bool loop, float duration)
		{
			FadeOutBGM(duration, () => { PlayBGM(clip, loop); });
		}

		public void NextSeparatedBGM(AudioClip clip1, AudioClip clip2, float duration)
		{
			FadeOutBGM(duration, () => { PlaySeparatedBGM(clip1, clip2); });
		}

		public void NextSnapShotBGM(BGMSnapShot snap, float duration)
		{
			FadeOutBGM(duration, () => { PlayBGMSnapShot(snap); });
		}

		/// <summary>
		/// Fades the current BGM out over duration, stops it and calls endfadeout (at once when nothing plays).
		/// </summary>
		public void FadeOutBGM(float duration, Action endfadeout)
		{
			bool fading = fadeRemain > 0.0f;

			if(bgmChannel.IsPlayingAny() == false || duration <= 0.0f)
			{
				StopBGM();
				if(endfadeout != null){
					endfadeout();
				}
				return;
			}

			// A fade already running keeps its start volume; only its end action is replaced.
			if(fading == false){
				fadeStartVolume = bgmChannel.GetVolume(bgmSerial);
			}
			fadeDuration = duration;
			fadeRemain = duration;
			fadeEndAction = endfadeout;
		}

		public float bgmVolume{
			get{ return mBGMVolume; }
			set{
				mBGMVolume = value;
				bgmChannel.volume = value;
			}
		}

		public float bgmPitch{
			get{ return bgmChannel.pitch; }
			set{ bgmChannel.pitch = value; }
		}

		//////////////////////////////////////////////////////////////////
		// Serials

		public bool IsPlaying(int serial)
		{
			return GetChannel(serial) != null && GetChannel(serial).IsPlaying(serial);
		}

		public void Stop(int serial)
		{
			SoundChannel channel = GetChannel(serial);
			if(channel != null){
				channel.Stop(serial);
			}
		}

		public float GetVolume(int serial)
		{
			SoundChannel channel = GetChannel(serial);
			return channel != null ? channel.GetVolume(serial) : 0.0f;
		}

		public void SetVolume(int serial, float volume)
		{
			SoundChannel channel = GetChannel(serial);
			if(channel != null){
				channel.SetVolume(serial, volume);
			}
		}

		//////////////////////////////////////////////////////////////////

		void Update()
		{
			// The second half starts once the first half has finished.
			if(waitSeparatedSecond && bgmChannel.IsPlaying(bgmSerial) == false && fadeRemain <= 0.0f)
			{
				waitSeparatedSecond = false;
				StartBGM(bgmSnapShot.lastPlaySeparatedBGM2, true);
			}

			if(fadeRemain > 0.0f)
			{
				fadeRemain -= Time.unscaledDeltaTime;
				bgmChannel.SetVolume(bgmSerial, fadeStartVolume * Mathf.Clamp01(fadeRemain / fadeDuration));

				if(fadeRemain <= 0.0f)
				{
					Action end = fadeEndAction;
					StopBGM();
					if(end != null){
						end();
					}
				}
			}
		}

		int StartBGM(AudioClip clip, bool loop)
		{
			CancelFade();
			waitSeparatedSecond = false;
			bgmChannel.StopAll();
			bgmSerial = bgmChannel.Play(nextSerial++, clip, loop, 0.0f);
			return bgmSerial;
		}

		void CancelFade()
		{
			fadeRemain = 0.0f;
			fadeEndAction = null;
		}

		SoundChannel GetChannel(int serial)
		{
			if(seChannel.Contains(serial)) return seChannel;
			if(hitChannel.Contains(serial)) return hitChannel;
			if(voiceChannel.Contains(serial)) return voiceChannel;
			if(bgmChannel.Contains(serial)) return bgmChannel;
			return null;
		}
	}
}
