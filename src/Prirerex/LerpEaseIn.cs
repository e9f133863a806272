namespace Prirerex
{
	/// <summary>
	/// Interpolation that starts slowly and speeds up.
	/// </summary>
	public static class LerpEaseIn
	{
		/// <summary>
		/// from at t=0, to at t=1; t is clamped to 0..1.
		/// </summary>
		public static float Calc(float from, float to, float t)
		{
			t = Util.Clamp(t, 0f, 1f);
			return from + (to - from) * t * t;
		}
	}
}
