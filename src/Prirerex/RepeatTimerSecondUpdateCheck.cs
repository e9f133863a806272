namespace Prirerex
{
	/// <summary>
	/// Runs timers on an ITime clock that call their action every given number of seconds.
	/// </summary>
	public class RepeatTimerSecondUpdateCheck : SecondTimerUpdateCheck
	{
		public RepeatTimerSecondUpdateCheck(ITime time, UpdateEventType type) : base(time, type, true)
		{
		}
	}
}
