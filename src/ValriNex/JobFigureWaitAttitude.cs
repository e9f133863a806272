/*
 * A job that finishes once the figure's current attitude type equals the requested one. It checks
 * at Start and otherwise polls every 0.05 with a LogicRepeatTimer. Clear releases the figure and
 * the timer, and Skip clears without raising the end callback.
 */
namespace ValriNex
{
	public class JobFigureWaitAttitude : Prirerex.Job
	{

		private bool nowBusy;
		private LogicRepeatTimer repeatTimer;

		private Figure figure;
		private AttitudeType attitudeType;

		public JobFigureWaitAttitude(Figure fig, AttitudeType type)
		{
			this.nowBusy = false;

			this.figure = fig;
			this.attitudeType = type;

			this.repeatTimer = new LogicRepeatTimer();
		}

		/// <summary>
		/// Runs before each end callback and leaves the figure null, so a cleared job is not
		/// started again.
		/// </summary>
		public void Clear()
		{
			this.figure = null;
			this.repeatTimer.Clear();
			this.nowBusy = false;
		}


		public override void Start()
		{
			Prirerex.Log.Assert(this.nowBusy == false, "nowBusy");

			this.nowBusy = true;


			if (this.figure.figureActionController.currentAttitude.GetAttitudeType() == this.attitudeType) {
				this.Clear();

				this.InvokeEndCallback();

				return;
			}


			this.repeatTimer.Start(0.05f, _n => {
				if (this.figure.figureActionController.currentAttitude.GetAttitudeType() == this.attitudeType) {
					this.Clear();
					
					this.InvokeEndCallback();

					// This return only leaves the current tick's callback; Clear above has already
					// stopped the timer.
					return;
				}
			});
		}


		public override void Skip()
		{
			this.Clear();
		}
	}
}
