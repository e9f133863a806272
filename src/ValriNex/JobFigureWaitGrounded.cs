/*
 * A job that ends when the figure's GroundCheck reports grounded: at once if it already is,
 * otherwise on the first onGrounded(true). End clears the busy flag and unsubscribes, and Skip
 * ends without the callback.
 */
namespace ValriNex
{
	public class JobFigureWaitGrounded : Prirerex.Job
	{

		private bool nowBusy;

		public JobFigureWaitGrounded(Figure fig)
		{
			this.nowBusy = false;

			this.figure = fig;
		}


		public Figure figure
		{
			get;
			private set;
		}


		public override void Start()
		{
			Prirerex.Log.Assert(this.nowBusy == false, "nowBusy");
			this.nowBusy = true;


			if (this.figure.groundCheck.grounded) {
				this.End();

				this.InvokeEndCallback();
				return;
			}

			this.figure.groundCheck.onGrounded += OnGrounded;
		}


		public override void Skip()
		{
			this.End();
		}


		private void End()
		{
			this.nowBusy = false;
			this.figure.groundCheck.onGrounded -= OnGrounded;
		}


		private void OnGrounded(bool flg)
		{
			// Ignores a notification that arrives after the job has ended.
			if (this.nowBusy == false) {
				return;
			}

			// A false notification, leaving the ground, keeps the job waiting.
			if (flg) {
				this.End();
				this.InvokeEndCallback();
			}
		}
	}
}
