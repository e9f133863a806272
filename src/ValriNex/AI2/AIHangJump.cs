/*
 * Makes a figure hanging from a Hang edge swing and then jump to the group's next point. Start
 * validates the edge and group, records the direction of that point and arms a 10 second timeout.
 * It then queues a swing-counting coroutine, the jump, and waits for leaving Hang and then Air.
 * Whichever finishes first, the job list or the timeout, reaches InvokeEndAction, which clears
 * both before calling the end action.
 */
using UnityEngine;
using Prirerex;
using System.Collections;

namespace ValriNex.AI2
{
	public class AIHangJump
	{
		AIWork work;
		System.Action endAction;
		LogicWaitTimer waitTimer;
		JobLinear jobLinear;
		WayGroupHang groupHang;
		bool successFlg;
		Facing jumpFacing;

		public AIHangJump(AIWork _work)
		{
			this.waitTimer = new LogicWaitTimer();
			this.work = _work;
			this.isStarted = false;
			this.jobLinear = new JobLinear();

			this.Clear();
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

			this.successFlg = false;
			this.isStarted = false;
			this.targetEdge = null;
			this.groupHang = null;
		}

		public void Start(Edge edge, System.Action end)
		{
			Log.Assert(!this.isStarted);
			this.isStarted = true;
			this.targetEdge = edge;
			this.endAction = end;

			// 移動を止めて待機状態から
			this.work.figure.horizontalMove = 0;
			this.work.figure.verticalMove = 0;

			// このエッジにジャンプでいけるか
			var p = IsJumpable(this.work, edge);
			if(!p)
			{
				// Failures end through a 0.05 second timer rather than immediately, so the end
				// callback does not run inside Start.
				this.InvokeTimeout(0.05f);
				return ;
			}

			// パスポイントグループから分岐先ポイントを読み取る
			this.groupHang = edge.edgeAttribute.group as WayGroupHang;
			if(this.groupHang == null)
			{
				this.InvokeTimeout(0.05f);
				return ;
			}

			// 向かっている方向を覚えておく
			// 成功タイミングを判定する為
			this.successFlg = false;
			// jumpFacing is both the swing direction the coroutine counts against and the input
			// direction used for the jump.
			this.jumpFacing = ActionUtil.Vector2ToFacing(this.work.figure.bodyPosition, this.groupHang.nextPoint.position, Facing.L, 0.01f);
			
			// 10秒でタイムアウトする
			this.InvokeTimeout(10.0f);

			// エッジぶら下がり時
			// 揺れの向きが反転する回数を数えて、飛び降りるタイミングを待つ
			this.jobLinear.Add(new JobLogicInvervalCoroutine(0.05f, this.WaitJumpCoroutine(), null));

			// 飛びたい方向に飛ぶ
			var jobjump = new JobAction(this.JumpToNextPoint);
			this.jobLinear.Add(jobjump);

			// ぶら下がりを抜けるのを待つ
			var hangwait = new JobLogicRepeatAction(0.05f, 3.0f);
			hangwait.repeatAction = ()=>
			{
				if(this.work.figureActionController.figureWhereType != FigureWhereType.Hang)
				{
					hangwait.EndRepeat();
				}
			};
			this.jobLinear.Add(hangwait);

			// 空中を抜けたら終了する
			var jumpwait = new JobLogicRepeatAction(0.05f, 3.0f);
			jumpwait.repeatAction = ()=>
			{
				if(this.work.figureActionController.figureWhereType != FigureWhereType.Air)
				{
					jumpwait.EndRepeat();
				}
			};
			this.jobLinear.Add(jumpwait);

			// 終了
			this.jobLinear.endCallback = ()=>
			{
				this.InvokeEndAction();
			};

			this.jobLinear.Start();
		}

		/// <summary>
		/// Counts swings: each tick on which the horizontal velocity turns from the jump direction
		/// to the opposite one lowers n by one. With hangJumpCount 2, the second such reversal sets
		/// successFlg and ends the loop. Leaving the Hang state first ends it with successFlg still
		/// false, so JumpToNextPoint then does nothing.
		/// </summary>
		System.Collections.IEnumerator WaitJumpCoroutine()
		{
			var old = this.work.figure.figureRigidbody2D.velocity;
			var n = this.work.actionParamInfo.hangJumpCount;
			while(true)
			{
				if(this.work.wrkFigureWhereType != FigureWhereType.Hang)
				{
					break;
				}
				var now = this.work.figure.figureRigidbody2D.velocity;

				// 最初から逆方向な時、すぐにジャンプしてしまわないように方向指定した
				if(this.jumpFacing == ActionUtil.FloatToFacing(old.x, this.jumpFacing))
				{
					if(ActionUtil.Flip(this.jumpFacing) == ActionUtil.FloatToFacing(now.x, this.jumpFacing))
					{
						n--;
						if(n <= 0)
						{
							this.successFlg = true;
							break;
						}
					}
				}

				// old advances every tick, so each reversal is counted once, on the tick the sign
				// flips.
				old = now;
				yield return 0;
			}
		}

		// 次のポイントに向かってジャンプする
		void JumpToNextPoint()
		{
			// 飛び降りに成功していない
			if(!this.successFlg)
			{
				return;
			}

			// ジャンプベクトル計算
			var v = Vector2.zero;
			var p = Vector2.zero;
			// The jump passes through a point halfway between body and target horizontally and 2
			// units above the higher of the two; for body (0,0) and target (4,1) that point is
			// (2,3).
			p.x = (this.work.figure.bodyPosition.x + this.groupHang.nextPoint.position.x) * 0.5f;
			p.y = Mathf.Max(this.work.figure.bodyPosition.y, this.groupHang.nextPoint.position.y) + 2.0f;
			
			// 飛びたい方向に飛ぶ力をいれる
			this.work.figure.horizontalMove = (int)this.jumpFacing;
			var ok = ActionUtil.FigureGroundJumpVelocity(this.work.figure, p, this.groupHang.nextPoint.position, out v);

			// When no velocity is found no jump is made, and the following waits still run.
			if(!ok)
			{
				return;
			}
			this.work.figure.Jump(v);
		}

		// タイムアウト
		// 指定時間後に終了する
		void InvokeTimeout(float sec)
		{
			this.waitTimer.Clear();
			this.waitTimer.Start(sec, _n=>
			{
				this.InvokeEndAction();
			});
		}

		// 終了して、キャッシュしていた関数を呼び出す
		void InvokeEndAction()
		{
			// endAction is read before Clear nulls it. Clear resets both the job list and the
			// timeout timer before the stored action is called.
			var a = this.endAction;
			this.Clear();
			if(a != null)
			{
				a();
			}
		}

		public static bool IsJumpable(AIWork work, Edge edge)
		{
			// エッジがこのタイプでなければ除外
			if(edge.edgeAttribute.edgeType != EdgeType.Hang)
			{
				return false;
			}

			// 位置を知っている
			if(work.wrkPinWayPoint == null)
			{
				return false;
			}

			// 豚さんがエッジにいる
			if(work.wrkFigureWhereType != FigureWhereType.Hang)
			{
				return false;
			}
            return true;
		}
	}
}
