using System;

namespace Prirerex
{
	/// <summary>
	/// Timer that calls its action once after the given number of frames.
	/// </summary>
	public class WaitTimerFrame : WaitTimer
	{
		/// <summary>
		/// Shared with nobody else; a timer is stopped as soon as it fires once.
		/// </summary>
		private static RepeatTimerFrameUpdateCheck waitCheck;

		public WaitTimerFrame ()
		{
			if (waitCheck == null) {
				waitCheck = new RepeatTimerFrameUpdateCheck();
			}
		}

		public int Start(int frame, Action<int> action)
		{
			return Add(waitCheck.StartTimer (frame, Callback(action)));
		}

		protected override void StopTimer(int serial)
		{
			waitCheck.StopTimer(serial);
		}

		protected override void OnFire(int serial)
		{
			waitCheck.StopTimer(serial);
		}
	}
}
