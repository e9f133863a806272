/*
 * Turns the figure to a requested facing by holding horizontal input toward it and polling until
 * figure.facing matches. When the job list ends, InvokeEndAction clears the state, which zeroes
 * the input because the action was started, and then calls the stored end action.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex.AI2
{
	public class AIFacing
	{
		AIWork work;
		System.Action	endAction;
		JobLinear jobLinear;

		public AIFacing(AIWork _work)
		{
			this.work = _work;
			this.isStarted = false;
			this.endAction = null;
			this.jobLinear = new JobLinear();
		}

		public bool isStarted
		{
			get;
			private set;
		}
		public Facing targetFacing
		{
			get;
			private set;
		}

		public void Clear()
		{
			// Input is only released if this action set it, so clearing an idle instance leaves
			// input set by other actions untouched.
			if(this.isStarted)
			{
				this.work.figure.horizontalMove = 0;
				this.work.figure.verticalMove = 0;
			}
			this.jobLinear.Clear();
			this.endAction = null;

			this.isStarted = false;
		}

		public void Start(Facing facing, System.Action end)
		{
			Log.Assert(!this.isStarted);
			this.endAction = end;
			this.isStarted = true;
			this.targetFacing = facing;

			// 移動キー入力
			this.work.figure.horizontalMove = (int)this.targetFacing;
			this.work.figure.verticalMove = 0;

			// 方向を変えるまで待つ
			var repeat = new JobLogicRepeatAction(0.05f, 3.0f);
			repeat.repeatAction = ()=>
			{
				if(this.work.figure.facing == this.targetFacing)
				{
					repeat.EndRepeat();
				}
			};
			this.jobLinear.Add(repeat);

			this.jobLinear.endCallback = ()=>
			{
				this.InvokeEndAction();
			};

			this.jobLinear.Start();
		}

		// 終了して、キャッシュしていた関数を呼び出す
		void InvokeEndAction()
		{
			var a = this.endAction;
			this.Clear();
			if(a != null)
			{
				a();
			}
		}
	}
}
