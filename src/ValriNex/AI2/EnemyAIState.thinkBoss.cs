/*
 * Moves a boss toward a scored spot near its locked-on fighter and hands over to the attack
 * sibling once it is close enough. On each repeat tick it scores the neighborhood waypoints,
 * checks the attack condition and walks to the best point. attackDistanceScaling is reset to 1 on
 * activation. It shrinks the scored distance band while the boss stands on its chosen point but is
 * still too far away, and grows back while the boss is walking. Deactivation stops both the timer
 * and the move loop.
 */
using System;
using System.Linq;
using UnityEngine;
using Prirerex;

namespace ValriNex.AI2 {
	//================================================================================
	/// <summary>
	/// ボス キャラ近付く
	/// </summary>
	public class BossApproachToFighterAIState : EnemyAIState
	{
		public BossApproachToFighterAIState(EnemyAI ai) : base(ai) {
			// 移動
			moveLoop = new AIMoveLoop(work);
			
			// リピート
			repeatTimer = new LogicRepeatTimer();
		}
		
		public override void OnActive(StateTransitionInfo info)
		{
			Log.Assert(work.lockOnFighterPlug != null);
			
			// 実行回数 20回 * 0.1秒
			repeatTimer.Start(0.1f, delegate(int _n) {
				OnRepeatMove();
			});
			
			attackDistanceScaling = 1f;
		}
		
		public override void OnDeactive(StateTransitionInfo info)
		{
			repeatTimer.Clear();
			moveLoop.Clear();
		}
		
		/// <summary>
		/// 20 * 0.1f秒
		/// </summary>
		private void OnRepeatMove() {
			/// 移動点が決まったら歩く
			WayPoint newTarget = FindApproachPoint();
			// With no pin, no lock-on pin or an empty neighborhood there is nothing to score, so
			// the current move loop carries on untouched this tick.
			if (newTarget == null) {
				// 見つからない場合は待機
				return;
			}
			
			/// **** 色々条件次第で攻撃
			if (ToAttack(newTarget)) {
				return;
			}
			
			// おうちに帰る間隔
			if (ActionUtil.RandomRangeInt(0, 30) != 0) {
				/// 移動している場合
				if (!moveLoop.isStarted || moveLoop.targetWayPoint != newTarget) {
					// The loop is restarted only when it is stopped or aimed elsewhere, so an
					// unchanged best point does not reset a walk in progress. A zero draw from
					// RandomRangeInt(0, 30) leaves movement as it is for this tick.
					moveLoop.Clear();
					moveLoop.Start(newTarget);
				}
			}

			Log.Assert(work.wrkPinWayPoint != null);
			Log.Assert(work.lockOnFighterPin != null);
		}
		
		/// <summary>
		/// 攻撃しにいくならtrue
		/// </summary>
		/// <returns><c>true</c>, if attack was toed, <c>false</c> otherwise.</returns>
		/// <param name="target">Target.</param>
		private bool ToAttack(WayPoint target) {
			// 移動中
			if (target != work.wrkPinWayPoint) {
				// 遠くにある場合離れると間違いやすくなる。
				attackDistanceScaling = Util.Clamp(attackDistanceScaling + 0.01f, 0f, 1f);
				// While the boss is walking, the band scale grows by 0.01 per tick up to 1; for
				// example, 0.8 returns to 1.0 after 20 ticks.
				return false;
			}
			
			UnityEngine.Vector2 enemyPos = enemyPlug.bodyPosition;
			UnityEngine.Vector2 fighterPos = work.lockOnFighterPlug.bodyPosition;
			float _magni = (enemyPos - fighterPos).magnitude;
			// The boss is at its chosen point but at least aiAttackDistanceMax from the fighter's
			// body, so the band shrinks by 0.01 and the next search favours closer points.
			// Otherwise it attacks.
			if (work.actionParamInfo.aiAttackDistanceMax <= _magni) {
				// 距離が遠い
				attackDistanceScaling = Util.Clamp(attackDistanceScaling - 0.01f, 0f, 1f);
				return false;
			} else {
				// 条件OK
				GetSibling<BossAttackToFighterAIState>(true).SetCurrent(null);
				return true;
			}
		}
	
		/// <summary>
		/// 戦士に幅寄せして移動する。
		/// </summary>
		/// <returns>The wayto fighter.</returns>
		private WayPoint FindApproachPoint() {
			WayPoint pin = work.wrkPinWayPoint;
			WayPoint lockOnPin = work.lockOnFighterPin;
			if (pin == null || lockOnPin == null || work.wrkNeighborhood.Count <= 0) {
				return null;
			}
			
			foreach(FigureNeighborhood.Info info in work.wrkNeighborhood) {
				info.approachValue = 0f;
			}
			
			UnityEngine.Vector2 lockOnPosition = lockOnPin.position;
			// Example: with min 2, max 6 and scaling 0.5, the accepted distance band around the
			// fighter's pin is 1 to 3.
			float attackDistanceMin = work.actionParamInfo.aiAttackDistanceMin * attackDistanceScaling;
			float attackDistanceMax = work.actionParamInfo.aiAttackDistanceMax * attackDistanceScaling;
			for(int infoIndex=0; infoIndex<work.wrkNeighborhood.Count; infoIndex++) {
				FigureNeighborhood.Info info = work.wrkNeighborhood[infoIndex];
				float _magni = (lockOnPosition - info.wayPoint.position).magnitude;
				float value = -1f;
				if (   attackDistanceMin <= _magni && _magni <= attackDistanceMax
					&& info.wayPoint.HitFigureWhereType(FigureWhereType.Ground)
					&& enemyPlug.enemySpawnParam.InMoveRangePosition(info.wayPoint.position))
				{
					// The Triangle input is the fighter's x minus the point's x. The bounds are
					// -max, the midpoint and -min (-3, -2 and -1 in the example above), and the
					// result is multiplied by 5.
					value = Slope.Triangle(lockOnPosition.x -info.wayPoint.position.x, -attackDistanceMax, 
						(-attackDistanceMin -attackDistanceMax) * 0.5f, 
						-attackDistanceMin) * 5;
				}
	
				// 走れる場合、+値
				if (value > 0) {
					// Points outside the band, points off the ground, points outside the spawn
					// move range and points with a non-positive value all take -10 instead.
					info.approachValue += value;
				} else {		
					// 走れない場合、-値
					info.approachValue -= 10;
				}
			}
	
			// Strict greater-than keeps the first point on ties, and a non-empty neighborhood
			// always yields a point even when every score is -10.
			FigureNeighborhood.Info max = work.wrkNeighborhood[0];
			foreach(FigureNeighborhood.Info info in work.wrkNeighborhood) {
				if (info.approachValue > max.approachValue) {
					max = info;
				}
			}
	
			return max.wayPoint;
		}

		/// <summary>
		/// 近寄り具合
		/// </summary>
		/// <value>The attack distance scaling.</value>
		private float attackDistanceScaling {
			set;
			get;
		}

		/// <summary>
		/// リピート
		/// </summary>
		private LogicRepeatTimer repeatTimer;
		
		/// <summary>
		/// ループ移動
		/// </summary>
		private AIMoveLoop moveLoop;
	}
}
