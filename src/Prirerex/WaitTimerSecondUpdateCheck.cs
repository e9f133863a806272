namespace Prirerex
{
	/// <summary>
	/// Runs timers on an ITime clock that call their action once when the given seconds have passed.
	/// </summary>
	public class WaitTimerSecondUpdateCheck : SecondTimerUpdateCheck
	{
		public WaitTimerSecondUpdateCheck(ITime time, UpdateEventType type) : base(time, type, false)
		{
		}
	}
}
