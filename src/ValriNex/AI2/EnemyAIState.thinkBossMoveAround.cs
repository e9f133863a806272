/*
 * Makes a boss wander inside its spawn move range while no fighter is targeted. A 0.1 repeat tick
 * checks progress. On arrival it pauses the move loop, stops the tick and waits a random 0 to 3
 * seconds before picking a new point. While walking, it picks again if the target leaves the range
 * or is no longer ground. When idle, it picks at once. The new point is drawn at random from the
 * valid neighborhood waypoints.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Prirerex;

namespace ValriNex.AI2 {
	/// <summary>
	/// おうち周辺を彷徨う ボス専用
	/// </summary>
	public class BossMoveAroundAIState : EnemyAIState
	{
		public BossMoveAroundAIState(EnemyAI _ai) : base(_ai) {
			aiMoveLoop = new AIMoveLoop(work);
			repeatTimer = new LogicRepeatTimer();
			pauseWaitTimer = new LogicWaitTimer();
		}
	
		public override void OnActive (StateTransitionInfo info)
		{
			repeatTimer.Start(0.1f, OnRepeat);
			return;
		}
		
		public override void OnDeactive (StateTransitionInfo info)
		{
			aiMoveLoop.Clear();
			repeatTimer.Clear();
			pauseWaitTimer.Clear();
		}
		
		private void OnRepeat(int n) {
			// 移動していない
			if (work.wrkPinWayPoint == null) {
				return;
			}
			
			// 目的地に到着している場合
			if (work.wrkPinWayPoint == aiMoveLoop.targetWayPoint) {
				aiMoveLoop.PauseAndClear();
				
				// The tick is stopped during the pause so that it does not pick a new point early;
				// MoveRestart starts it again.
				repeatTimer.Clear();
				
				// 何秒か待ちを挟む
				pauseWaitTimer.Clear();
				pauseWaitTimer.Start(
					ActionUtil.RandomRangeFloat(0f, 3f),
					delegate(int _n) {
						MoveRestart();
					});
	
			} else {
				if (aiMoveLoop.isStarted)  {	// 移動中
					// 移動範囲外になった場合は移動し直す
					if (!InRangeAndEnableType(aiMoveLoop.targetWayPoint)) {
						MoveRestart();
					}
				} else {	// 移動中ではない
					MoveRestart();
				}
			}
		}
	
		/// <summary>
		/// Restarts the tick that the arrival branch cleared when its Count is not positive, then
		/// starts the move loop only if a point was found.
		/// </summary>
		private void MoveRestart() {
			// 繰り返しが止まっている場合は再開する
			if (repeatTimer.Count <= 0) {
				repeatTimer.Start(0.1f, OnRepeat);
			}
			
			WayPoint newTarget = FindNewMoveWayPoint();
			if (newTarget != null) {
				aiMoveLoop.Clear();
				aiMoveLoop.Start(newTarget);
			}
		}
		
		public WayPoint FindNewMoveWayPoint() {
			// Where builds a lazy query, so Count and ElementAt below each run
			// InRangeAndEnableType over the neighborhood again.
			IEnumerable<FigureNeighborhood.Info> moveRange = work.wrkNeighborhood.Where(delegate(FigureNeighborhood.Info _info) {
				return InRangeAndEnableType(_info.wayPoint);
			});
			
			int moveRangeCount = moveRange.Count();
			// When no valid point exists, a warning is logged and the boss heads back to the
			// waypoint of its spawn moveRange1.
			if (moveRangeCount <= 0) {
				const string TEXT_01 = "enemy:{0} 移動可能な点が見つからない。";
				Log.Warning(TEXT_01, enemySerial, moveRangeCount);

				// 見つからない場合は出現地点に戻る
				return enemyPlug.enemySpawnParam.moveRange1.wayPoint;
			}
			
			int moveRangeIndex = ActionUtil.RandomRangeInt(0, moveRangeCount -1);
			FigureNeighborhood.Info moveRangeInfo = moveRange.ElementAt(moveRangeIndex);
			Log.Assert(moveRangeInfo != null);
			return moveRangeInfo.wayPoint;
		}
		
		
		public bool InRangeAndEnableType(WayPoint p) {
			if (!enemyPlug.enemySpawnParam.InMoveRangePosition(p.position)) {
				return false;
			}

			if(!p.HitFigureWhereType(FigureWhereType.Ground)) {
				return false;
			}
			
			return true;
		}


		/// <summary>
		/// AI移動ループ
		/// </summary>
		/// <value>The ai agent.</value>
		private AIMoveLoop aiMoveLoop {
			set;
			get;
		}

		// 繰り返し
		private LogicRepeatTimer repeatTimer;

		/// <summary>
		/// 停止に入った場合の待ち時間
		/// </summary>
		/// <value>The pause wait timer.</value>
		private LogicWaitTimer pauseWaitTimer {
			set;
			get;
		}
		
	}
}
