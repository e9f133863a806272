/*
 * Runs a figure toward one waypoint. A 0.1 second repeat timer checks the optional reached
 * function and the pin waypoint, ending with success when the pin matches the target, and
 * otherwise re-steers horizontal input. AIHookCheck runs alongside, and its moveReverse flips the
 * steering while the figure appears stuck.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex.AI2
{
	//---------------------------
	// 指定したウェイポイントに移動する
	//---------------------------
	public class AIRun
	{
		AIWork work;
		LogicRepeatTimer repeatTimer;
		System.Action<bool> endAction;
		System.Func<ReachedState> reachedFunc;
		AIHookCheck aiHookCheck;

		public AIRun(AIWork _work)
		{
			this.work = _work;
			this.repeatTimer = new LogicRepeatTimer();
			this.aiHookCheck = new AIHookCheck(_work);
			this.isStarted = false;
		}

		public WayPoint targetWayPoint
		{
			get;
			private set;
		}

		public bool isStarted
		{
			get;
			private set;
		}

		// 完全終了
		public void Clear()
		{
			this.repeatTimer.Clear();
			this.aiHookCheck.Clear();
			this.isStarted = false;
			this.targetWayPoint = null;
			this.endAction = null;
		}

		//---------------------------
		// 走りを開始する
		// 止めるときは、Clearでもう、必要ない
		//---------------------------
		public void Start(WayPoint w, System.Func<ReachedState> reachedfunc, System.Action<bool> end)
		{
			Log.Assert(!isStarted);
			Log.Assert(w != null);

			this.isStarted = true;
			this.targetWayPoint = w;
			this.endAction = end;
			this.reachedFunc = reachedfunc;
			// The first steering happens at once through Move below; the timer covers later
			// corrections.
			this.repeatTimer.Start(0.1f, __n=>{this.OnRepeat();});
			this.aiHookCheck.Start();
			this.Move();
		}

		/// <summary>
		/// Steering is only corrected on ground or in water, so air steering keeps its last value.
		/// While hooked the corrected input is inverted to back off.
		/// </summary>
		void Move()
		{
			// 地面か水中にいるとき自動で向きを修正する
			if(this.work.figure.grounded || this.work.figure.figureActionController.figureWhereType == FigureWhereType.Water)
			{
				// The sign of the horizontal distance from the estimated body position to the
				// target picks the direction, with the current facing passed as the fallback.
				this.work.figure.horizontalMove = (int)ActionUtil.FloatToFacing(this.targetWayPoint.position.x - this.work.wrkEstimateBodyPosition.x, this.work.figure.facing);
				if(this.aiHookCheck.moveReverse)
				{
					this.work.figure.horizontalMove *= -1;
				}
			}
		}

		void OnRepeat()
		{
			// 止まりたいフレームに到着した
			if(this.reachedFunc != null)
			{
				var result = this.reachedFunc();
				switch(result)
				{
					case ReachedState.Continue:
						break;
					case ReachedState.Success:
						this.InvokeEndAction(true);
						return ;
					case ReachedState.Abort:
						this.InvokeEndAction(false);
						return ;
					default:
						Log.Error();
						return ;
				}
			}

			if(this.work.wrkPinWayPoint == this.targetWayPoint)
			{
				this.InvokeEndAction(true);
				return ;
			}

			this.Move();
		}

		// 移動処理を終了して、キャッシュしていた関数を呼び出す
		void InvokeEndAction(bool success)
		{
			// endAction is read before Clear nulls it. Clear stops the repeat timer and hook check
			// but leaves horizontal input as last set.
			var a = this.endAction;
			this.Clear();
			if(a != null)
			{
				a(success);
			}
		}
	}
}
