/*
 * Drives a figure across a cling edge of a wall group, either jumping onto the wall and climbing
 * over it (ClingUp) or stepping away from it to drop off (ClingDown). Start checks the edge, then
 * queues polling jobs on a JobLinear that read the shared AIWork state. The job list's end
 * callback, or a short wait timer when the edge is rejected, reaches InvokeEndAction. That method
 * clears everything, releases the move input and then calls the caller's end action.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex.AI2
{
	public class AIClimb
	{
		AIWork			work;
		System.Action	endAction;
		LogicWaitTimer	waitTimer;
		JobLinear		jobLinear;

		public AIClimb(AIWork _work)
		{
			this.waitTimer = new LogicWaitTimer();
			this.jobLinear = new JobLinear();
			this.work = _work;
			this.isStarted = false;
		}

		public bool isStarted
		{
			get;
			private set;
		}
		public Edge targetEdge
		{
			get;
			private set;
		}

		public void Clear()
		{
			this.waitTimer.Clear();
			this.jobLinear.Clear();
			this.endAction = null;

			this.isStarted = false;
			this.targetEdge = null;
		}

		public void Start(Edge edge, System.Action end)
		{
			Log.Assert(!this.isStarted);
			Log.Assert(edge != null);
			
			this.isStarted = true;
			this.targetEdge = edge;
			this.endAction = end;

			// このクリングポイントにジャンプでclingできるか
			var ok = ClingableEdge(this.work, this.targetEdge);
			// A rejected edge still ends through the wait timer 0.05 seconds later, so in this
			// path the end callback does not run inside the caller's Start call.
			if(!ok)
			{
				this.InvokeEndWait(0.05f);
				return ;
			}

			// エッジのクリングタイプごとの処理
			switch(this.targetEdge.edgeAttribute.edgeType)
			{
				case EdgeType.ClingUp:
					this.ClingUp();
					break;
				case EdgeType.ClingDown:
					this.ClingDown();
					break;
				default:
					Log.Error();
					break;
			}
		}

		void ClingUp()
		{
			var group = this.targetEdge.edgeAttribute.GetGroup<WayGroupWall>();

			// ジャンプに前方向の移動を足して壁にジャンプする
			var	jumpsuccess = false;

			// 1.移動入力をして壁方向にジャンプする
			var jobljump = new JobAction(()=>
			{
				this.work.figure.SetFacing(group.forwardFacing);
				this.work.figure.horizontalMove = (int)group.forwardFacing;
				this.work.figure.verticalMove = 1;

				// The jump pairs a small push toward the wall (0.1 times the facing value) with a
				// strong upward component. Its result is kept in jumpsuccess so the wall wait
				// below can give up at once when the jump was refused.
				jumpsuccess = this.work.figure.Jump(new Vector2(0.1f * (int)group.forwardFacing, 10.0f));
			});
			this.jobLinear.Add(jobljump);

			// 2. 壁に着くのを待つ
			var wallwait = new JobLogicRepeatAction(0.1f, 5.0f);
			wallwait.repeatAction = ()=>
			{
				// Ending on Ground as well as Wall lets the sequence go on when the jump lands
				// short of the wall, instead of waiting there for wall contact.
				if(!jumpsuccess || this.work.wrkFigureWhereType == FigureWhereType.Ground || this.work.wrkFigureWhereType == FigureWhereType.Wall)
				{
					wallwait.EndRepeat();
				}
			};
			this.jobLinear.Add(wallwait);

			// 3. ジャンプと移動を止めて上に移動する
			var jobclimb = new JobAction(()=>
			{
				this.work.figure.horizontalMove = 0;
				this.work.figure.verticalMove = 1;
			});
			this.jobLinear.Add(jobclimb);

			// 4. 壁から抜けるのを待つ
			var climbwait = new JobLogicRepeatAction(0.1f, -1.0f);
			// Climbing holds verticalMove at 1 until the figure is no longer classed as on a wall;
			// the air wait then lets it land before the end callback.
			climbwait.repeatAction = ()=>
			{
				if(this.work.wrkFigureWhereType != FigureWhereType.Wall)
				{
					climbwait.EndRepeat();
				}
			};
			this.jobLinear.Add(climbwait);

			// 5. 空中から抜けるのを待つ
			var airwait = new JobLogicRepeatAction(0.1f, -1.0f);
			airwait.repeatAction = ()=>
			{
				if(this.work.wrkFigureWhereType != FigureWhereType.Air)
				{
					airwait.EndRepeat();
				}
			};
			this.jobLinear.Add(airwait);

			this.jobLinear.endCallback = ()=>
			{
				this.InvokeEndAction();
			};
			this.jobLinear.Start();
		}

		void ClingDown()
		{
			// ClingDown presses away from the wall with no vertical input and ends as soon as the
			// figure leaves the Wall state, without waiting for a landing.
			var group = this.targetEdge.edgeAttribute.GetGroup<WayGroupWall>();

			// 1. 壁と反対方向に移動する
			this.work.figure.horizontalMove = (int)ActionUtil.Flip(group.forwardFacing);
			this.work.figure.verticalMove    = 0;

			// 2. 壁から抜けるのを待つ
			var climbwait = new JobLogicRepeatAction(0.1f, -1.0f);
			climbwait.repeatAction = ()=>
			{
				if(this.work.wrkFigureWhereType != FigureWhereType.Wall)
				{
					climbwait.EndRepeat();
				}
			};
			this.jobLinear.Add(climbwait);

			this.jobLinear.endCallback = ()=>
			{
				this.InvokeEndAction();
			};
			this.jobLinear.Start();
		}

		void OnClingStateWait(bool success)
		{
			if(!success)
			{
				this.InvokeEndAction();
				return;
			}

			this.work.figure.horizontalMove = 0;
			this.work.figure.verticalMove   = 1;
		}

		void InvokeEndWait(float sec)
		{
			this.waitTimer.Clear();
			this.waitTimer.Start(sec, (_n)=>
			{
				this.InvokeEndAction();
			});
		}

		// 終了して、キャッシュしていた関数を呼び出す
		void InvokeEndAction()
		{
			var a = this.endAction;
			this.Clear();
			// endAction is read before Clear nulls it. Input is zeroed after Clear and before the
			// callback, so a move started by the callback begins from released input.
			this.work.figure.horizontalMove = 0;
			this.work.figure.verticalMove   = 0;
			if(a != null)
			{
				a();
			}
		}

		/// <summary>
		/// Checks only for a known pin waypoint and a ClingUp or ClingDown edge type; wall contact
		/// is not checked here.
		/// </summary>
		public static bool ClingableEdge(AIWork work, Edge edge)
		{
			if(work.wrkPinWayPoint == null)
			{
				return false;
			}
			// エッジがクリング可能なタイプか
			if(edge.edgeAttribute.edgeType != EdgeType.ClingUp
				&& edge.edgeAttribute.edgeType != EdgeType.ClingDown)
			{
				return false;
			}
            return true;
		}
	}
}
