/*
 * Produces a periodic wave. Each read of value advances progress by one step and passes it through
 * Slope.Triangle over 0 to 1. Once progress reaches 1, a new random period between minPeriod and
 * maxPeriod is drawn.
 */
using UnityEngine;
using Prirerex;
using ValriNex;

namespace ValriNex.AI2
{
	public class PeriodicTriangle
	{
		float progress;
		float step;
		float mValue;

		public PeriodicTriangle(int minperiod, int maxperiod)
		{
			Prirerex.Log.Assert(minperiod >= 1, "maxperiod:{0}", maxperiod);
			Prirerex.Log.Assert(maxperiod >= 1, "minperiod:{0}", minperiod);
			Prirerex.Log.Assert(minperiod <= maxperiod, "maxperiod:{0} minperiod:{1}", maxperiod, minperiod);
			minPeriod = minperiod;
			maxPeriod = maxperiod;
			ResetPeriod();
		}

		public int minPeriod { get; private set; }

		public int maxPeriod { get; private set; }

		public float value { get { NextValue(); return mValue; } }

		public void ResetPeriod()
		{
			// Example: a period of 4 gives a step of 0.25, so successive reads see progress 0.25,
			// 0.5, 0.75 and 1.0 before the reset.
			step = 1.0f / ActionUtil.RandomRangeInt(minPeriod, maxPeriod);
			progress = 0.0f;
			mValue = 0.0f;
		}

		/// <summary>
		/// 周期計算で次の値を取得する
		/// </summary>
		public void NextValue()
		{
			progress += step;
			mValue = Slope.Triangle(progress, 0.0f, 0.5f, 1.0f);
			if(progress >= 1.0f) {
				ResetPeriod();
			}
		}
	}
}
