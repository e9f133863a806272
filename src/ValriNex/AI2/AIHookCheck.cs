/*
 * Detects a figure stuck while running by sampling on a 0.1 second repeat timer. It moves from
 * None to Hook when horizontal input is held but the pin waypoint has not changed since the
 * previous tick. It moves on to HookReverseMoveTime once that lasts over HookWaitTime. moveReverse
 * then holds for a random 0.2 to 1.5 seconds, and AIRun flips its input during that time.
 */
using Prirerex;
using UnityEngine;

namespace ValriNex.AI2
{
	public class AIHookCheck
	{
		enum State
		{
			None,
			Hook,
			HookReverseMoveTime,
		}

		const float HookWaitTime = 2.0f;
		const float ReverseMoveMinTime = 0.2f;
		const float ReverseMoveMaxTime = 1.5f;

		LogicRepeatTimer repeatTimer;
		State	hookState;
		float	checkTime;
		float	reverseMoveTime;
		AIWork work;
		WayPoint oldPinWayPoint;

		public AIHookCheck(AIWork _work) 
		{
			this.work = _work;
			this.repeatTimer = new LogicRepeatTimer();
			this.hookState = State.None;
			this.checkTime = 0.0f;
			this.reverseMoveTime = 0.0f;
		}

		public void Start()
		{
			this.oldPinWayPoint = this.work.wrkPinWayPoint;
			this.hookState = State.None;
			this.repeatTimer.Start(0.1f, OnRepeatTimer);
		}

		public void Clear()
		{
			this.hookState = State.None;
			this.repeatTimer.Clear();
		}

		// 移動を逆方向にするかどうか外部から参照できる
		public bool moveReverse
		{
			get{ return this.hookState == State.HookReverseMoveTime; }
		}

		void OnRepeatTimer(int serial)
		{
			switch(this.hookState)
			{
				case State.None:
				{
					var a = this.work.figure.horizontalMove != 0;
					var b = this.oldPinWayPoint == this.work.wrkPinWayPoint;
					if(a && b)
					{
						this.checkTime = Logic.logicTime.time;
						this.hookState = State.Hook;
					}
				}
				break;

				case State.Hook:
				{
					var a = this.work.figure.horizontalMove != 0;
					var b = this.oldPinWayPoint == this.work.wrkPinWayPoint;
					if(a && b)
					{
						// ずっと同じポイントにいたら
						if(Logic.logicTime.time - this.checkTime > HookWaitTime)
						{
							// Example: input held and pin unchanged from time 10, so the first
							// tick after 12 switches to reverse. With a drawn reverseMoveTime of
							// 0.8, the first tick after 12.8 returns to None; checkTime restarts
							// here so the reverse period is timed from its own start.
							this.hookState = State.HookReverseMoveTime;
							this.checkTime = Logic.logicTime.time;
							this.reverseMoveTime = ActionUtil.RandomRangeFloat(ReverseMoveMinTime, ReverseMoveMaxTime);
						}
					}
					else
					{
						this.checkTime = 0.0f;
						this.hookState = State.None;
					}
				}
				break;

				case State.HookReverseMoveTime:
				{
					if(Logic.logicTime.time - this.checkTime > this.reverseMoveTime)
					{
						this.hookState = State.None;
						this.checkTime = 0.0f;
					}
				}
				break;

				default:
					Log.Error();
					break;
			}
			// This runs on every tick in every state, so the Hook comparison is against the
			// previous tick, not the pin at Start.
			this.oldPinWayPoint = this.work.wrkPinWayPoint;
		}
	}
}
