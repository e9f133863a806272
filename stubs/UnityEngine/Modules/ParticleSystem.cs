// Stand-in for the Unity engine (UnityEngine.ParticleSystem): draws nothing, but emits, moves and ages plain particles on the engine clock so play state and counts behave, so the game's scripts run outside Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// While playing it emits emissionRate particles a second (when emission is on) for duration
	/// seconds, again and again when looping; each lives startLifetime seconds, moving at startSpeed
	/// along the emitter's forward axis. It stops playing once emission is over and its particles
	/// are gone.
	/// </summary>
	public class ParticleSystem : Component
	{
		public struct Particle
		{
			public Vector3 position;
			public Vector3 velocity;
			/// <summary>Seconds left to live.</summary>
			public float lifetime;
		}

		// Most particles alive at once.
		const int MaxParticles = 1000;

		readonly List<Particle> mParticles = new List<Particle>();
		bool mPlaying;
		bool mPaused;
		bool mEmitting;
		float mEmitCarry;
		float mTime;

		public float duration { get; set; } = 5f;
		public bool loop { get; set; } = true;
		public bool playOnAwake { get; set; } = true;
		public float startLifetime { get; set; } = 5f;
		public float startSpeed { get; set; } = 5f;
		public float startSize { get; set; } = 1f;
		public Color startColor { get; set; } = Color.white;
		public float emissionRate { get; set; } = 10f;
		public bool enableEmission { get; set; } = true;
		public float playbackSpeed { get; set; } = 1f;

		public bool isPlaying { get { return mPlaying && !mPaused; } }
		public int particleCount { get { return mParticles.Count; } }

		List<ParticleSystem> Systems(bool withChildren)
		{
			List<ParticleSystem> list = new List<ParticleSystem>();
			if (withChildren) list.AddRange(GetComponentsInChildren<ParticleSystem>(true));
			if (!list.Contains(this)) list.Insert(0, this);
			return list;
		}

		public void Play() { Play(true); }

		/// <summary>Starts the systems from the beginning of a cycle, or resumes paused ones.</summary>
		public void Play(bool withChildren)
		{
			foreach (ParticleSystem p in Systems(withChildren))
			{
				if (p.mPaused)
				{
					p.mPaused = false;
					continue;
				}
				if (!p.mPlaying) p.Begin();
			}
		}

		void Begin()
		{
			mPlaying = true;
			mEmitting = true;
			mTime = 0f;
			mEmitCarry = 0f;
		}

		/// <summary>Emission stops; the particles out already live on.</summary>
		public void Stop(bool withChildren)
		{
			foreach (ParticleSystem p in Systems(withChildren))
			{
				p.mPlaying = false;
				p.mPaused = false;
				p.mEmitting = false;
			}
		}

		/// <summary>Everything holds still until Play.</summary>
		public void Pause(bool withChildren)
		{
			foreach (ParticleSystem p in Systems(withChildren))
				if (p.mPlaying) p.mPaused = true;
		}

		public void Clear(bool withChildren)
		{
			foreach (ParticleSystem p in Systems(withChildren)) p.mParticles.Clear();
		}

		/// <summary>Runs t seconds at once (from empty when restart); a system not playing starts.</summary>
		public void Simulate(float t, bool withChildren, bool restart)
		{
			foreach (ParticleSystem p in Systems(withChildren))
			{
				if (restart) p.mParticles.Clear();
				if (restart || !p.mPlaying) p.Begin();
				p.Step(t);
			}
		}

		/// <summary>Copies the live particles into the buffer; returns how many.</summary>
		public int GetParticles(Particle[] particles)
		{
			int n = Math.Min(particles.Length, mParticles.Count);
			for (int i = 0; i < n; i++) particles[i] = mParticles[i];
			return n;
		}

		/// <summary>Replaces the live particles by the first size ones of the buffer.</summary>
		public void SetParticles(Particle[] particles, int size)
		{
			mParticles.Clear();
			for (int i = 0; i < size && i < particles.Length; i++)
				if (particles[i].lifetime > 0f) mParticles.Add(particles[i]);
		}

		void Emit(int count)
		{
			for (int i = 0; i < count && mParticles.Count < MaxParticles; i++)
			{
				Particle q = new Particle();
				q.position = transform.position;
				q.velocity = transform.forward * startSpeed;
				q.lifetime = startLifetime;
				mParticles.Add(q);
			}
		}

		void Step(float dt)
		{
			if (dt <= 0f) return;
			for (int i = mParticles.Count - 1; i >= 0; i--)
			{
				Particle q = mParticles[i];
				q.lifetime -= dt;
				if (q.lifetime <= 0f)
				{
					mParticles.RemoveAt(i);
					continue;
				}
				q.position += q.velocity * dt;
				mParticles[i] = q;
			}
			if (mPlaying && mEmitting)
			{
				float before = mTime;
				mTime += dt;
				if (enableEmission)
				{
					mEmitCarry += emissionRate * (Math.Min(mTime, duration) - before);
					int n = (int)mEmitCarry;
					mEmitCarry -= n;
					Emit(n);
				}
				if (mTime >= duration)
				{
					if (loop && duration > 0f) mTime %= duration;
					else mEmitting = false;
				}
			}
			if (mPlaying && !mEmitting && mParticles.Count == 0) mPlaying = false;
		}

		// Engine frame: a system set to play on awake starts before its first frame.
		void Start()
		{
			if (playOnAwake && !mPlaying) Play(false);
		}

		// Engine frame: the system runs unless paused.
		void Update()
		{
			if (mPaused) return;
			Step(Time.deltaTime * playbackSpeed);
		}
	}
}
