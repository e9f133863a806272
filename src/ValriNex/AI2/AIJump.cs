/*
 * Performs one jump along a Jump or JumpExtend edge. FindJumpableEdge finds the figure's entered
 * jumpable feature for the edge's group. Start computes a velocity through the feature's two
 * targets, jumps, and holds input toward the feature's facing. It then queues waits for becoming
 * airborne, for landing and for a further 0.1 seconds. A 5 second timer runs alongside, and the
 * first of the two to finish calls InvokeEndAction, which clears both.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex.AI2
{
	public class AIJump
	{
		AIWork work;
		System.Action endAction;
		LogicWaitTimer waitTimer;
		JobLinear jobLinear;

		public AIJump(AIWork _work)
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
			this.jobLinear.Clear();
			this.waitTimer.Clear();
			this.endAction = null;

			this.isStarted = false;
			this.targetEdge = null;
		}

		public void Start(Edge edge, System.Action end)
		{
			Log.Assert(!this.isStarted);
			this.isStarted = true;
			this.targetEdge = edge;
			this.endAction = end;

			// このエッジにジャンプでいけるか
			var jumpable = FindJumpableEdge(this.work, edge);
			if(jumpable == null)
			{
				// Each failure here ends through a 0.05 second timer, so the end callback does not
				// fire within Start itself.
				this.InvokeEndWait(0.05f);
				return ;
			}

			// ジャンプベクトルを計算する
			var jumpvelocity = Vector2.zero;
			var ok = ActionUtil.FigureGroundJumpVelocity(this.work.figure, jumpable.jumpTarget1.position, jumpable.jumpTarget2.position, out jumpvelocity);
			if(!ok)
			{
				this.InvokeEndWait(0.05f);
				return;
			}

			// ジャンプ入力
			ok = this.work.figure.Jump(jumpvelocity);
			if(!ok)
			{
				this.InvokeEndWait(0.05f);
				return ;
			}

			// キー入力
			this.work.figure.horizontalMove = (int)jumpable.forwardFacing;
			this.work.figure.verticalMove   = 0;

			// 空中になるのを待つ
			var wait1 = new JobLogicRepeatAction(0.05f, -1.0f);
			wait1.repeatAction = ()=>
			{
				if(this.work.figureActionController.figureWhereType == FigureWhereType.Air)
				{
					wait1.EndRepeat();
				}
			};

			// 地面に着くまで待つ
			var wait2 = new JobLogicRepeatAction(0.05f, -1.0f);
			wait2.repeatAction = ()=>
			{
				if(this.work.figureActionController.figureWhereType != FigureWhereType.Air)
				{
					wait2.EndRepeat();
				}
			};

			// Clearing first drops any jobs left from an earlier run before the new sequence is
			// queued.
			this.jobLinear.Clear();
			this.jobLinear.Add(wait1);
			this.jobLinear.Add(wait2);
			this.jobLinear.Add(new JobLogicWaitSecond(0.1f));
			this.jobLinear.endCallback = ()=>
			{
				this.InvokeEndAction();
			};
			// The timeout is armed after the job list starts and ends a jump that never leaves the
			// ground or never lands.
			this.jobLinear.Start();

			// 5秒でタイムアウトする
			this.InvokeEndWait(5.0f);
		}

		// 指定時間後に終了する
		void InvokeEndWait(float sec)
		{
			this.waitTimer.Clear();
			this.waitTimer.Start(sec, _n=>
			{
				this.InvokeEndAction();
			});
		}

		// ジャンプを終了して、キャッシュしていた関数を呼び出す
		void InvokeEndAction()
		{
			var a = this.endAction;
			this.Clear();
			if(a != null)
			{
				a();
			}
		}

		public static FeatureJumpable FindJumpableEdge(AIWork work, Edge edge)
		{
			// 位置を知っている
			if(work.wrkPinWayPoint == null)
			{
				return null;
			}

			// エッジがジャンプ可能なタイプか
			if(edge.edgeAttribute.edgeType != EdgeType.Jump && edge.edgeAttribute.edgeType != EdgeType.JumpExtend)
			{
				return null;
			}

			// なんか豚さんがジャンプ入力を出来ない状態のいずれかの時
			if(!work.figure.figureActionController.jumpEnable)
			{
				return null;
			}

			// このグループにジャンプ可能な地面があるか
			var feature = (FeatureJumpable)work.figure.featureReceivers.FindEnterFeatureFromGroupType(edge.edgeAttribute.group, FeatureType.Jumpable);
			if(feature == null)
			{
				return null;
			}

			// エッジの向きでも確認するが、念の為
			if(feature.forwardFacing != ActionUtil.FloatToFacing(edge.size.x, Facing.L))
			{
				// Rejects a feature whose facing disagrees with the sign of the edge's horizontal
				// size, with Facing.L passed as the fallback facing.
				return null;
			}
			return feature;
		}

		public static bool JumpableEdge(AIWork work, Edge edge)
		{
			return FindJumpableEdge(work, edge) != null;
		}
	}
}
