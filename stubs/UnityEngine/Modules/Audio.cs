// Stand-in for the Unity engine (UnityEngine audio: AudioClip, AudioSource): plays no sound but keeps clips, settings and whether a clip plays, so the game's scripts run outside Unity.
using System;

namespace UnityEngine
{
	/// <summary>A sound: art, so it loads blank, with no samples.</summary>
	public class AudioClip : Object
	{
		/// <summary>Seconds: none, as no samples are loaded.</summary>
		public float length { get { return 0f; } }
	}

	/// <summary>
	/// Holds its clip and settings. Clips load blank (no length), so a played clip ends on the first
	/// frame after its delay unless it loops, and a looping one plays for ever.
	/// </summary>
	public class AudioSource : Behaviour
	{
		bool mPlaying;
		float mDelay;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;

		public bool isPlaying { get { return mPlaying; } }

		public void Play()
		{
			if (clip == null) return;
			mPlaying = true;
			mDelay = 0f;
		}

		/// <summary>Plays after delay seconds; it counts as playing from now on.</summary>
		public void PlayDelayed(float delay)
		{
			Play();
			mDelay = Math.Max(0f, delay);
		}

		public void Stop()
		{
			mPlaying = false;
			mDelay = 0f;
		}

		// Engine frame: a source set to play on awake starts with its clip before its first frame.
		void Start()
		{
			if (playOnAwake && !mPlaying) Play();
		}

		// Engine frame: the delay runs out (on unscaled time, as sound does), then the clip of no length ends.
		void Update()
		{
			if (!mPlaying) return;
			mDelay -= Time.unscaledDeltaTime;
			if (mDelay <= 0f && !loop) Stop();
		}
	}
}
