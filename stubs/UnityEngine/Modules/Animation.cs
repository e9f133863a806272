// Stand-in for the Unity engine (UnityEngine animation: Animator, AnimatorStateInfo, AnimatorUpdateMode, RuntimeAnimatorController, Animation, AnimationState): plays no poses but keeps parameters, states and their clocks, so the game's scripts run outside Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public enum AnimatorUpdateMode
	{
		Normal = 0,
		AnimatePhysics = 1,
		UnscaledTime = 2,
	}

	/// <summary>An animator's state machine and its clips: art, so it loads blank.</summary>
	public class RuntimeAnimatorController : Object
	{
	}

	public struct AnimatorStateInfo
	{
		internal int mFullPathHash;
		internal float mNormalizedTime;
		internal float mLength;

		/// <summary>The hash of "Layer.State".</summary>
		public int nameHash { get { return mFullPathHash; } }
		/// <summary>Whole loops done plus the fraction of the current one.</summary>
		public float normalizedTime { get { return mNormalizedTime; } }
		public float length { get { return mLength; } }
		/// <summary>No state loops: there are no clips to loop.</summary>
		public bool loop { get { return false; } }
	}

	/// <summary>
	/// Keeps its integer parameters and, per layer, the state last played and its clock. Controllers
	/// load blank (art), so every state lasts one second and does not loop. The clock runs each frame
	/// while the animator is enabled, and on Update(dt).
	/// </summary>
	public class Animator : Behaviour
	{
		// Length of every state (no clip gives it another).
		const float StateLength = 1f;

		class LayerState
		{
			public string stateName = "";
			public float time;
		}

		readonly Dictionary<int, int> mInts = new Dictionary<int, int>();
		readonly List<LayerState> mLayers = new List<LayerState> { new LayerState() };

		public float speed { get; set; } = 1f;
		public AnimatorUpdateMode updateMode { get; set; }
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }

		public int layerCount { get { return mLayers.Count; } }

		public static int StringToHash(string name)
		{
			// CRC-32 of the UTF-8 bytes.
			uint crc = 0xFFFFFFFFu;
			foreach (byte b in Encoding.UTF8.GetBytes(name ?? ""))
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
			}
			return (int)~crc;
		}

		static string LayerName(int layerIndex) { return layerIndex == 0 ? "Base Layer" : "Layer " + layerIndex; }

		LayerState Layer(int layer)
		{
			while (mLayers.Count <= layer) mLayers.Add(new LayerState());
			return mLayers[layer];
		}

		// ---- parameters ----

		public void SetInteger(string name, int value) { mInts[StringToHash(name)] = value; }
		public int GetInteger(string name) { int v; return mInts.TryGetValue(StringToHash(name), out v) ? v : 0; }

		/// <summary>Bools and triggers only drive transitions, and none run here, so they are not kept.</summary>
		public void SetBool(string name, bool value) { }
		public void SetTrigger(string name) { }

		// ---- states ----

		public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }

		/// <summary>Starts the state at normalizedTime (from the start when not given). Layer -1 is layer 0.</summary>
		public void Play(string stateName, int layer, float normalizedTime)
		{
			LayerState s = Layer(layer < 0 ? 0 : layer);
			s.stateName = stateName ?? "";
			s.time = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime * StateLength;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			LayerState s = Layer(layerIndex);
			AnimatorStateInfo info = new AnimatorStateInfo();
			info.mFullPathHash = StringToHash(LayerName(layerIndex) + "." + s.stateName);
			info.mLength = StateLength;
			info.mNormalizedTime = s.time / StateLength;
			return info;
		}

		/// <summary>Moves every layer's clock on by deltaTime (times speed).</summary>
		public void Update(float deltaTime)
		{
			foreach (LayerState s in mLayers) s.time += deltaTime * speed;
		}

		/// <summary>Seconds into the current state of layer 0; setting it moves every layer's clock there.</summary>
		public float playbackTime
		{
			get { return mLayers[0].time; }
			set { foreach (LayerState s in mLayers) s.time = value; }
		}

		// Engine frame: the clock runs while enabled.
		void Update()
		{
			Update(updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime);
		}
	}

	/// <summary>A clip's playback in an Animation: its clock and speed.</summary>
	public class AnimationState
	{
		internal bool playing;

		public string name { get; set; }
		public float time { get; set; }
		public float speed { get; set; } = 1f;
		public float length { get; }
	}

	/// <summary>Legacy clip player: holds its clips as states (clips are art, so none are loaded here).</summary>
	public class Animation : Behaviour, IEnumerable
	{
		readonly List<AnimationState> mStates = new List<AnimationState>();

		public bool playAutomatically { get; set; } = true;

		public IEnumerator GetEnumerator() { return mStates.ToArray().GetEnumerator(); }

		AnimationState Find(string name)
		{
			foreach (AnimationState s in mStates)
				if (s.name == name) return s;
			return null;
		}

		public bool IsPlaying(string name)
		{
			AnimationState s = Find(name);
			return s != null && s.playing;
		}

		/// <summary>Plays that clip from the start and stops the others; false when there is no such clip.</summary>
		public bool Play(string animation)
		{
			AnimationState target = Find(animation);
			if (target == null) return false;
			foreach (AnimationState s in mStates) s.playing = false;
			target.playing = true;
			target.time = 0f;
			return true;
		}

		/// <summary>Poses the object at the states' current times; there are no poses here.</summary>
		public void Sample() { }
	}
}
