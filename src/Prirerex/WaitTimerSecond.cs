using System;

namespace Prirerex
{
	/// <summary>
	/// Timer that calls its action once after the given seconds (unscaled).
	/// </summary>
	public class WaitTimerSecond : WaitTimer
	{
		private static WaitTimerSecondUpdateCheck waitCheck;

		public WaitTimerSecond ()
		{
			if (waitCheck == null) {
				// Seconds are counted with TimeRealTimeStartup in the Update event, and the
				// checker is shared by all instances.
				waitCheck = new WaitTimerSecondUpdateCheck(new TimeRealTimeStartup(), WaitTimerSecondUpdateCheck.UpdateEventType.Update);
			}
		}

		public int Start(float second, Action<int> action)
		{
			return Add(waitCheck.StartTimer (second, Callback(action)));
		}

		protected override void StopTimer(int serial)
		{
			waitCheck.StopTimer(serial);
		}
	}
}
