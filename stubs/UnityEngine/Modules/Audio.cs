// Stand-in for the Unity engine (UnityEngine audio: AudioClip, AudioSource): plays no sound but keeps clips, settings and play clocks, so the game's scripts run outside Unity.
using System;

namespace UnityEngine
{
	/// <summary>A sound's shape: how many samples at what rate.</summary>
	public class AudioClip : Object
	{
		public int samples { get; private set; }
		public int frequency { get; private set; } = 44100;

		/// <summary>Seconds.</summary>
		public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }
	}

	/// <summary>
	/// Holds its clip and settings. A played clip "plays" for its length (scaled by pitch) on the
	/// engine clock while the source is enabled, and for ever when looping; a clip of no length ends
	/// at once unless it loops.
	/// </summary>
	public class AudioSource : Behaviour
	{
		bool mPlaying;
		float mTime;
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
			mTime = 0f;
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
			mTime = 0f;
			mDelay = 0f;
		}

		// Engine frame: a source set to play on awake starts with its clip before its first frame.
		void Start()
		{
			if (playOnAwake && !mPlaying) Play();
		}

		// Engine frame: the play clock runs (on unscaled time, as sound does).
		void Update()
		{
			if (!mPlaying) return;
			float dt = Time.unscaledDeltaTime;
			if (mDelay > 0f)
			{
				mDelay -= dt;
				if (mDelay > 0f) return;
				dt = -mDelay;
				mDelay = 0f;
			}
			float length = clip != null ? clip.length : 0f;
			if (length <= 0f)
			{
				if (!loop) Stop();
				return;
			}
			mTime += dt * Math.Abs(pitch);
			if (mTime >= length)
			{
				if (loop) mTime %= length;
				else Stop();
			}
		}
	}
}
