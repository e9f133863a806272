using Prirerex;

namespace Game
{
	/// <summary>
	/// The task every screen change goes through: it fades the screen out, makes the next task
	/// current while the screen is hidden, and fades back in once that task is ready.
	/// </summary>
	public class FadeTask : TaskNode
	{
		public FadeTask()
		{
			this.showTips = true;
		}

		/// <summary>
		/// The task made current once the screen is hidden.
		/// </summary>
		public TaskNode nextTask { get; set; }

		/// <summary>
		/// Whether tips are shown while the screen is hidden; it is reset to true after each change.
		/// </summary>
		public bool showTips { get; set; }

		/// <summary>
		/// nextTask is stored before SetCurrent, because OnSwitched reads it during the change.
		/// </summary>
		public void SetCurrentTo(TaskNode next, object param = null)
		{
			this.nextTask = next;
			this.SetCurrent(param);
		}

		public override void OnOpening(TaskTransitionInfo info)
		{
			GeneFadeInOutJob job = new GeneFadeInOutJob(GeneFadeInOutDrawer.FadeType.FadeOut);
			job.endCallback = () => { this.OpeningEnd(); };
			job.Start();
		}

		public override void OnSwitched(TaskTransitionInfo info)
		{
			// Without a next task the fade stays on this task.
			if (this.nextTask == null)
			{
				return;
			}
			TaskNode next = this.nextTask;
			this.nextTask = null;
			next.SetCurrent(info.param);
		}

		public override void OnClosing(TaskTransitionInfo info)
		{
			GeneFadeInOutJob job = new GeneFadeInOutJob(GeneFadeInOutDrawer.FadeType.FadeIn);
			job.endCallback = () => { this.ClosingEnd(); };
			job.Start();
		}

		public override void OnExit(TaskTransitionInfo info)
		{
			this.nextTask = null;
			this.showTips = true;
		}
	}
}
