/*
 * Keeps a figure moving toward a target waypoint. Move searches a route with AStarAlgorithm2 from
 * the current pin waypoint and runs it with AIMove. Whenever that move ends, successful or not,
 * Move plans again from wherever the figure is. A missing pin, a failed search or arrival at the
 * target all retry after 0.05 seconds, so the loop stops only through Clear or PauseAndClear.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex.AI2
{
	public class AIMoveLoop
	{
		AIMove aiMove;
		AIWork work;
		AStarAlgorithm2 aStar;
		LogicWaitTimer waitTimer;

		public AIMoveLoop(AIWork _work)
		{
			this.waitTimer = new LogicWaitTimer();
			this.aiMove = new AIMove(_work);
			this.aStar = new AStarAlgorithm2();
			this.work = _work;
		}

		//---------------------------
		// WayPointを使って目的地に向かう
		//---------------------------
		public void Start(WayPoint target)
		{
			Log.Assert(target != null, "targetがnull");
			Log.Assert(!this.isStarted, "すでに開始済み");

			this.targetWayPoint = target;
			this.isStarted = true;
			this.Move();
		}

		// 完全にクリアする
		public void Clear()
		{
			this.aiMove.Clear();
			this.aStar.Clear();
			this.waitTimer.Clear();
			this.targetWayPoint = null;
			this.isStarted = false;
			this.nowPause	= false;
		}

		// 止める
		public void PauseAndClear()
		{
			// PauseFigure checks isStarted, so it has to run before Clear resets it.
			this.PauseFigure();
			this.Clear();
		}

		// 豚を止める
		void PauseFigure()
		{
			if(this.isStarted)
			{
				this.aiMove.Clear();
				this.work.figure.horizontalMove = 0;
				this.work.figure.verticalMove = 0;
			}
		}

		void Move()
		{
			this.nowPause = false;
			// このまま聞き続けても無駄だから、かならず待つ
			if(this.work.wrkPinWayPoint == null)
			{
				this.WaitAndMove();
				return ;
			}

			var pin = this.work.wrkPinWayPoint;

			// 到達地点にたどり着いた
			// reachedチェックは別のが担当するのでここでは止まる
			if(pin == this.targetWayPoint)
			{
				// At the target the figure is halted and nowPause is set, but polling continues,
				// so the loop resumes if the figure is moved off the target.
				this.PauseFigure();
				this.nowPause = true;
				this.WaitAndMove();
				return ;
			}

			// 最初から作り直す
			var result = this.aStar.Search(this.work.figurePlug.figureInfo.edgePassInfo, pin, this.targetWayPoint);
			if(!result.calcSuccess)
			{
				this.WaitAndMove();
				return ;
			}

			// 移動開始
			this.aiMove.Start(result.edgeList, null, this.OnMoveEnd);
		}

		void OnMoveEnd(bool success)
		{
			this.Move();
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

		public bool nowPause
		{
			get;
			private set;
		}

		void WaitAndMove()
		{
			this.waitTimer.Clear();
			this.waitTimer.Start(0.05f, (_n)=>
			{
				this.Move();
			});
		}
	}
}
