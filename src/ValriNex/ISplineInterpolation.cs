namespace ValriNex
{
	/// <summary>
	/// A curve through keys (frame, value) that can be read at any frame.
	/// </summary>
	public interface ISplineInterpolation
	{
		void Clear();

		void AddKey(float frame, float value);

		float Calc(float frame);
	}
}
