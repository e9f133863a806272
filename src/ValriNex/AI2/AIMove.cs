/*
 * Follows a precomputed edge list one edge at a time. MoveStart looks up the edge that starts at
 * the current pin waypoint and hands it to the jump, climb, hang-jump or run action, in that
 * priority order. A repeat timer calls OnRepeat, which checks the optional reached function and
 * calls MoveStart again; that re-steers running but leaves a jump, climb or hang jump in progress
 * alone. Each finished sub-move returns through OnEndMove, which succeeds at the last edge's end
 * point or continues with the next edge.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex.AI2
{
	public class AIMove
	{
		AIWork work;
		LogicWaitTimer waitTimer;
		LogicRepeatTimer repeatTimer;

		AIRun aiRun;
		AIJump aiJump;
		AIClimb aiClimb;
		AIHangJump aiHangJump;

		EdgeList edgeList;
		System.Func<ReachedState> reachedFunc;
		System.Action<bool> endAction;
		Edge nextEdge;

		public AIMove(AIWork _work)
		{
			this.work = _work;
			this.waitTimer = new LogicWaitTimer();
			this.repeatTimer = new LogicRepeatTimer();

			this.aiRun = new AIRun(this.work);
			this.aiJump = new AIJump(this.work);
			this.aiClimb = new AIClimb(this.work);
			this.aiHangJump = new AIHangJump(this.work);
		}

		//---------------------------
		// edgelistに従って移動する
		// 
		// 解説
		// edgelistには
		// 通った経路のWayPointと移動方法(ジャンプ、走る、ジャンプ...)
		// 次に通るWayPointが入っている
		//
		// aiMove
		// 位置、向き情報を元に、次に向かうWayPointと移動方法を判定する
		// その移動方法にあった関数を実行する
		//
		// 終了条件
		// WayPointの移動が完了する
		// エラーで中断
		//---------------------------
		public void Start(EdgeList edgelist, System.Func<ReachedState> reachedfunc, System.Action<bool> end)
		{
			Log.Assert(!this.isStarted, "すでに開始済み");
			Log.Assert(edgelist != null, "edgelistがnull");

			// 前のがあれば止める
			this.MoveClear();

			this.isStarted = true;
			this.reachedFunc = reachedfunc;
			this.endAction = end;
			this.edgeList = edgelist;
			this.nextEdge = null;

			this.repeatTimer.Clear();
			this.repeatTimer.Start(0.1f, OnRepeat);

			// 移動開始
			this.MoveStart();
		}

		// 完全に終了させる
		public void Clear()
		{
			// 移動終了
			this.MoveClear();

			this.repeatTimer.Clear();
			this.waitTimer.Clear();
			this.nextEdge = null;
			this.reachedFunc = null;
			this.endAction = null;
			this.edgeList = null;
			this.isStarted = false;
		}

		public bool isStarted
		{
			get;
			private set;
		}

		void MoveStart()
		{
			// この3つは時間のかかる状態なので、実行中の場合チェック不要
			if(aiJump.isStarted || aiClimb.isStarted || aiHangJump.isStarted)
			{
				return;
			}

			// for安全
			// WayPointが特定できない 中断
			if(this.work.wrkPinWayPoint == null)
			{
				this.WaitAndInvokeEndCallback(false);
				return ;
			}

			// 今いるポイントから始まるエッジが計算されたルートに乗っていなければ
			// もう到達しない、移動不可能
			nextEdge = this.edgeList.FindStartPointEdge(this.work.wrkPinWayPoint);
			// Leaving the planned route, for example by falling to a waypoint that no listed edge
			// starts from, ends the move with failure.
			if(this.nextEdge == null)
			{
				this.WaitAndInvokeEndCallback(false);
				return ;
			}

			// ジャンプ移動
			if(AIJump.JumpableEdge(this.work, this.nextEdge))
			{
				// MoveClear stops a run still in progress so its repeat timer no longer steers
				// during the jump.
				this.MoveClear();
				// ジャンプ移動した後にReachedを判定する
				this.aiJump.Start(this.nextEdge, this.OnEndMove);
				return ;
			}

			// しがみつき移動
			if(AIClimb.ClingableEdge(this.work, this.nextEdge))
			{
				this.MoveClear();
				// しがみつき移動した後にReachedを判定する
				this.aiClimb.Start(this.nextEdge, this.OnEndMove);
				return ;
			}

			// 飛び降り移動
			if(AIHangJump.IsJumpable(this.work, this.nextEdge))
			{
				this.MoveClear();
				// 飛び降り移動した後にReachedを判定する
				this.aiHangJump.Start(this.nextEdge, this.OnEndMove);
				return ;
			}

			// 走り移動
			if(!this.aiRun.isStarted || this.aiRun.targetWayPoint != this.nextEdge.w2)
			{
				// A run is restarted only when none is active or it heads to another waypoint, so
				// repeated ticks on the same edge keep the current run and its hook check state.
				this.MoveClear();
				// The run gets no reached function and its success flag is ignored; OnEndMove
				// decides the outcome from the pin waypoint.
				this.aiRun.Start(this.nextEdge.w2, null, _flg => OnEndMove());
			}
		}

		void OnEndMove()
		{
			// リセットしてreached判定を再開
			this.repeatTimer.Clear();
			this.waitTimer.Clear();

			// for安全
			// ルート移動完了後、WayPointを行き過ぎて特定できなくなった
			// もうルート移動していない
			// 移動中止
			if(this.work.wrkPinWayPoint == null)
			{
				this.InvokeEndCallback(false);
				return;
			}

			// ルート移動を完了した
			// 移動完了
			if(this.work.wrkPinWayPoint == this.edgeList.lastEdge.w2)
			{
				this.InvokeEndCallback(true);
				return ;
			}

			// ルート移動完了したが、目的地ではないので
			// 次のルート移動を試行するためにreachedチェックを再開する
			this.repeatTimer.Start(0.05f, OnRepeat);
			// The repeat timer restarts here at 0.05 seconds, faster than the 0.1 seconds set in
			// Start.
			this.MoveStart();
		}

		void MoveClear()
		{
			this.aiRun.Clear();
			this.aiJump.Clear();
			this.aiClimb.Clear();
			this.aiHangJump.Clear();
		}

		void OnRepeat(int serial)
		{
			if(this.reachedFunc != null)
			{
				switch(this.reachedFunc())
				{
					case ReachedState.Continue:
						break;
					case ReachedState.Abort:
						this.InvokeEndCallback(false);
						return ;
					case ReachedState.Success:
						this.InvokeEndCallback(true);
						return ;
					default:
						Log.Error();
						break;
				}
			}
			this.MoveStart();
		}

		/// <summary>
		/// Deferring the failure by 0.05 seconds keeps the end callback out of the MoveStart call
		/// that detected it.
		/// </summary>
		void WaitAndInvokeEndCallback(bool success)
		{
			this.MoveClear();
			this.repeatTimer.Clear();
			this.waitTimer.Clear();
			this.waitTimer.Start(0.05f, (_n)=>
			{
				this.InvokeEndCallback(success);
			});
		}

		/// <summary>
		/// Clear runs before the stored action so a callback can call Start again without tripping
		/// the isStarted assert, as AIMoveLoop does when it re-plans.
		/// </summary>
		void InvokeEndCallback(bool success)
		{
			var a = this.endAction;
			this.Clear();
			if(a != null)
			{
				a(success);
			}
		}
	}
}
