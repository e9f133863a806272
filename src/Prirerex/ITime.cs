namespace Prirerex
{
	/// <summary>
	/// A clock that timers count on.
	/// </summary>
	public interface ITime
	{
		/// <summary>
		/// Current time in seconds.
		/// </summary>
		float time { get; }

		/// <summary>
		/// Whether the clock is paused; timers do not move while it is.
		/// </summary>
		bool isPause { get; }
	}
}
