// Stand-in for the Unity engine (UnityEngine.AnimationCurve, Keyframe): plain Hermite curves so the game's scripts run outside Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>A key of a curve: value at a time, with the slopes coming in and going out.</summary>
	public struct Keyframe
	{
		public float time;
		public float value;
		public float inTangent;
		public float outTangent;

		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			this.time = time;
			this.value = value;
			this.inTangent = inTangent;
			this.outTangent = outTangent;
		}
	}

	/// <summary>Keys sorted by time; between two keys the value follows a cubic Hermite spline.</summary>
	[Serializable]
	public class AnimationCurve
	{
		List<Keyframe> mKeys = new List<Keyframe>();

		public AnimationCurve()
		{
		}

		public AnimationCurve(params Keyframe[] keys)
		{
			mKeys = new List<Keyframe>(keys ?? new Keyframe[0]);
			mKeys.Sort((a, b) => a.time.CompareTo(b.time));
		}

		public float Evaluate(float time)
		{
			int n = mKeys.Count;
			if (n == 0) return 0f;
			if (n == 1) return mKeys[0].value;
			float start = mKeys[0].time, end = mKeys[n - 1].time;
			if (time <= start) return mKeys[0].value;
			if (time >= end) return mKeys[n - 1].value;
			int k = 1;
			while (k < n - 1 && mKeys[k].time < time) k++;
			return Hermite(mKeys[k - 1], mKeys[k], time);
		}

		static float Hermite(Keyframe k0, Keyframe k1, float time)
		{
			float dt = k1.time - k0.time;
			if (dt <= 0f) return k1.value;
			if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent)) return k0.value;
			float s = (time - k0.time) / dt;
			float s2 = s * s, s3 = s2 * s;
			float h00 = 2f * s3 - 3f * s2 + 1f;
			float h10 = s3 - 2f * s2 + s;
			float h01 = -2f * s3 + 3f * s2;
			float h11 = s3 - s2;
			return h00 * k0.value + h10 * dt * k0.outTangent + h01 * k1.value + h11 * dt * k1.inTangent;
		}

		/// <summary>An S-curve between two keys, flat at both ends; outside them the curve holds its end values.</summary>
		public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, 0f), new Keyframe(timeEnd, valueEnd, 0f, 0f));
		}

	}
}
