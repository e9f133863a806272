/*
 * A job that plays one animator state on a Figure through a JobAnimator, optionally refreshing the
 * play speed from the figure's action parameters every 0.1 while it runs. Start aligns the body,
 * hands the figure's AnimatorPlayer and the end handler to the JobAnimator, and starts it. The end
 * handler and Skip both stop the speed timer and align the body again. The end handler also drops
 * the figure before raising the job's end callback, so a reused job needs figure set again before
 * Start.
 */
namespace ValriNex
{
	public class JobFigureAnim : Prirerex.Job
	{
		private LogicRepeatTimer playSpeedRepeatTime;
		private Prirerex.JobAnimator jobAnimator;

		public enum AnimSpeedUpdateType
		{
			None,
			RunAnimationSpeed,
			ClimbUpAnimationSpeed
		}


		public JobFigureAnim()
		{
			// The state name and stopInsteadOfSkip live on the JobAnimator created here, so those
			// properties only forward to it.
			this.playSpeedRepeatTime = new LogicRepeatTimer();
			this.jobAnimator = new Prirerex.JobAnimator();
			this.figure = null;
			this.playStateName = string.Empty;
			this.animSpeedUpdateType = AnimSpeedUpdateType.None;
		}


		// 指定したAnimationのstateを再生するジョブを作ることができる
		public JobFigureAnim(Figure c, string statename) : this()
		{
			this.figure = c;
			this.playStateName = statename;
		}


		// アニメーションを再生するアクター
		public Figure figure
		{
			get;
			set;
		}

		public bool stopInsteadOfSkip
		{
			get
			{
				return this.jobAnimator.stopInsteadOfSkip;
			}
			set
			{
				this.jobAnimator.stopInsteadOfSkip = value;
			}
		}

		// 再生したいstate名
		public string playStateName
		{
			get
			{
				return this.jobAnimator.playStateName;
			}
			set
			{
				this.jobAnimator.playStateName = value;
			}
		}

		// アニメーションスピードをアップデートする
		public AnimSpeedUpdateType animSpeedUpdateType
		{
			get;
			set;
		}

		// 仕事状態
		public bool nowBusy
		{
			get
			{
				return this.jobAnimator.nowBusy;
			}
		}


		public override void Start()
		{
			this.figure.MatchBodyPosition();

			this.jobAnimator.animatorPlayer = this.figure.animatorPlayer;
			this.jobAnimator.endCallback = OnEnd;

			switch (this.animSpeedUpdateType) {
			case AnimSpeedUpdateType.None:
				break;

			case AnimSpeedUpdateType.RunAnimationSpeed:
				// The speed is re-read on each tick rather than once, so a change to
				// runAnimationSpeed applies while the state plays.
				this.playSpeedRepeatTime.Start(0.1f, _n => {
					this.jobAnimator.speed = this.figure.figureActionController.actionParamInfo.runAnimationSpeed;
				});
				break;

			case AnimSpeedUpdateType.ClimbUpAnimationSpeed:
				this.playSpeedRepeatTime.Start(0.1f, _n => {
					this.jobAnimator.speed = this.figure.figureActionController.actionParamInfo.climbUpAnimationSpeed;
				});
				break;

			default:
				Prirerex.Log.Error("不明なタイプ animSpeedUpdateType:{0}", this.animSpeedUpdateType);
				break;			
			}
			
			
			this.jobAnimator.Start();
		}

		public override void Skip()
		{
			// Skip does nothing when the animator is not busy, including after the job has already
			// ended.
			if (this.nowBusy == false) {
				return;
			}

			this.playSpeedRepeatTime.Clear();
			this.jobAnimator.Skip();
			this.figure.MatchBodyPosition();
		}


		private void OnEnd()
		{
			this.playSpeedRepeatTime.Clear();
			this.figure.MatchBodyPosition();
			// Cleared before the end callback, so code run from the callback sees no figure on
			// this job.
			this.figure = null;

			this.InvokeEndCallback();
		}
	}
}
