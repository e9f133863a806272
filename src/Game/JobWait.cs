/*
 * Pauses the script for the number of seconds in parameter 0 (default 1), using a timer whose
 * callback ends the job. Skip clears the timer without signalling the end.
 */
using UnityEngine;
namespace Game
{
	/// <summary>
	/// ウエイトログ
	/// </summary>
	public class JobWait : JobSkitCommand
	{
		private Prirerex.WaitTimerSecond	waitTimer;
		public JobWait() : base()
		{
			waitTimer = new Prirerex.WaitTimerSecond();
		}
		public override void Start()
		{
			float time = command.GetParamFloat(0, 1.0f);
			waitTimer.Start(time,
				delegate(int _n)
				{
					InvokeEndCallback();
				});
		}
		public override void Skip()
		{
			waitTimer.Clear();
		}
	}
}
