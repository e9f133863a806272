namespace ValriNex
{
	using UnityEngine;

	/// <summary>
	/// Piecewise linear weight functions for the AI's scoring. Unless said otherwise they give
	/// values from 0 to 1.
	/// </summary>
	public static class Slope
	{
		/// <summary>
		/// 0 up to x1, rising to 1 at x2, 1 beyond.
		/// </summary>
		public static float Grade(float x, float x1, float x2)
		{
			if (x <= x1) {
				return 0.0f;
			}
			if (x >= x2) {
				return 1.0f;
			}
			return (x - x1) / (x2 - x1);
		}

		/// <summary>
		/// 1 up to x1, falling to 0 at x2, 0 beyond.
		/// </summary>
		public static float ReverseGrade(float x, float x1, float x2)
		{
			return 1.0f - Grade(x, x1, x2);
		}

		/// <summary>
		/// 0 outside x1..x3, rising to 1 at x2 and falling back to 0 at x3.
		/// </summary>
		public static float Triangle(float x, float x1, float x2, float x3)
		{
			if (x <= x1 || x >= x3) {
				return 0.0f;
			}
			if (x <= x2) {
				return Grade(x, x1, x2);
			}
			return ReverseGrade(x, x2, x3);
		}

		/// <summary>
		/// 0 outside x1..x4, rising to 1 at x2, 1 up to x3, falling to 0 at x4.
		/// </summary>
		public static float Trapezoid(float x, float x1, float x2, float x3, float x4)
		{
			if (x <= x1 || x >= x4) {
				return 0.0f;
			}
			if (x < x2) {
				return Grade(x, x1, x2);
			}
			if (x <= x3) {
				return 1.0f;
			}
			return ReverseGrade(x, x3, x4);
		}

		/// <summary>
		/// -1 at distance 0, rising to 0 at distance range, 0 beyond: a penalty for being near.
		/// </summary>
		public static float AroundNegativeSlope(float x, float range)
		{
			return -ReverseGrade(Mathf.Abs(x), 0.0f, range);
		}

		/// <summary>
		/// 1 inside the attack distance min..max, with edges that rise and fall over the given
		/// parts of the range (0.1 is a tenth of max - min); 0 outside.
		/// </summary>
		public static float AttackDistanceSlope(float x, float min, float max, float rise, float fall)
		{
			float w = max - min;
			return Trapezoid(x, min, min + w * rise, max - w * fall, max);
		}

		/// <summary>
		/// Like AttackDistanceSlope, but favours the near side: rises to 1 over the part rise of the
		/// range after min, then falls to the value low at max; 0 outside min..max.
		/// </summary>
		public static float AttackDistanceSlope2(float x, float min, float max, float rise, float low)
		{
			if (x < min || x > max) {
				return 0.0f;
			}
			float peak = min + (max - min) * rise;
			if (x < peak) {
				return Grade(x, min, peak);
			}
			return Mathf.Lerp(1.0f, low, Grade(x, peak, max));
		}
	}
}
