/*
 * Moves a normal enemy toward a scored spot near its locked-on fighter. It switches to the attack
 * sibling when it is close enough or, after a first attack, at random. On each tick
 * FindApproachPoint scores every neighborhood waypoint for its distance to the fighter's pin, for
 * being ground and inside the spawn move range, and against crowding by other enemies and
 * fighters. The move loop then walks to the best point. attackDistanceScaling grows while the
 * enemy is walking and shrinks when it stands on its point but is still too far from the fighter.
 */
using System;
using System.Linq;
using UnityEngine;
using Prirerex;

namespace ValriNex.AI2 {
	//================================================================================
	/// <summary>
	/// 通常の敵キャラ近付く
	/// </summary>
	public class ApproachToFighterAIState : EnemyAIState
	{
		public ApproachToFighterAIState(EnemyAI ai) : base(ai) {
			// 実行回数 20回 * 0.1秒
			// 移動
			moveLoop = new AIMoveLoop(work);

			// リピート
			repeatTimer = new LogicRepeatTimer();
		}

		public override void OnActive(StateTransitionInfo info)
		{
			Log.Assert(work.lockOnFighterPlug != null);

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
		private void OnRepeatMove () {
			/// 移動点が決まったら歩く
			WayPoint newTarget = FindApproachPoint();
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
					// The loop is restarted only when it is stopped or retargeted, so an unchanged
					// best point does not reset the walk. A zero draw from RandomRangeInt(0, 30)
					// skips movement for this tick.
					moveLoop.Clear();
					moveLoop.Start(newTarget);
				}
			}
		}

		/// <summary>
		/// 攻撃しにいくならtrue
		/// </summary>
		/// <returns><c>true</c>, if attack was toed, <c>false</c> otherwise.</returns>
		/// <param name="target">Target.</param>
		private bool ToAttack (WayPoint target)
		{
			/// 戦士が近くにある場合
			if (work.attackIntervalEnabled && work.actionParamInfo.aiAttackIntervalSec > 0 &&
			    UnityEngine.Random.value * 10 * work.actionParamInfo.aiAttackIntervalSec < 1f) {
				// Once attackIntervalEnabled is set, each tick attacks when Random.value × 10 ×
				// aiAttackIntervalSec is below 1. For 0.5 seconds that means Random.value below
				// 0.2, which is about one tick in five.
				GetSibling<AttackToFighterAIState> (true).SetCurrent (null);
				return true;
			}
			// 移動中
			if (target != work.wrkPinWayPoint) {
				// 遠くにある場合離れると間違いやすくなる。
				attackDistanceScaling = Util.Clamp (attackDistanceScaling + 0.01f, 0f, 1f);
				return false;
			}

			UnityEngine.Vector2 enemyPos = enemyPlug.bodyPosition;
			UnityEngine.Vector2 fighterPos = work.lockOnFighterPlug.bodyPosition;
			float _magni = (enemyPos - fighterPos).magnitude;
			if (work.actionParamInfo.aiAttackDistanceMax <= _magni) {
				// 距離が遠い
				attackDistanceScaling = Util.Clamp (attackDistanceScaling - 0.01f, 0f, 1f);
				return false;
			} else {
				// 条件OK
				GetSibling<AttackToFighterAIState> (true).SetCurrent (null);
				// The flag lives on the shared work, so it enables the random attacks above for
				// every later tick of this enemy.
				work.attackIntervalEnabled = true;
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
			// Example: min 2, max 6 and scaling 0.5 give a band of 1 to 3 from the fighter's pin.
			float attackDistanceMin = work.actionParamInfo.aiAttackDistanceMin * attackDistanceScaling;
			float attackDistanceMax = work.actionParamInfo.aiAttackDistanceMax * attackDistanceScaling;
			for(int infoIndex=0; infoIndex<work.wrkNeighborhood.Count; infoIndex++) {
				FigureNeighborhood.Info info = work.wrkNeighborhood [infoIndex];
				float _magni = (lockOnPosition - info.wayPoint.position).magnitude;

				// 距離
				if (   attackDistanceMin <= _magni && _magni <= attackDistanceMax
					&& info.wayPoint.HitFigureWhereType(FigureWhereType.Ground)
					&& enemyPlug.enemySpawnParam.InMoveRangePosition(info.wayPoint.position))
				{
					// Valid points inside the band add three times the AttackDistanceSlope value;
					// all other points take -100.
					info.approachValue += Slope.AttackDistanceSlope(_magni, attackDistanceMin, attackDistanceMax, 0.1f, 0.1f) * 3;

				/// 走れない場合、-値
				} else {
					info.approachValue -= 100;
				}
			} 
			/// 他の敵やプレイヤーの近くに行かないように
			foreach(EnemyPlug enemy in PlugCtl.Get().enemyPlugSet) {
				// Each other enemy whose pin is in this neighborhood adds
				// AroundNegativeSlope(distance, 2) × 2 to every point. The lookup also runs for
				// this enemy, but its result is skipped.
				WayPoint pinInNeighborhood = FigurePinInNeighborhood(enemy);
				
				if (enemy == enemyPlug || pinInNeighborhood == null) {
					continue;
				}
				
				foreach(FigureNeighborhood.Info info in work.wrkNeighborhood) {
					float enemyDistance = (pinInNeighborhood.position -info.wayPoint.position).magnitude;
					info.approachValue += Slope.AroundNegativeSlope(enemyDistance, 2) * 2;
				}
			}
			foreach(FighterPlug fighter in PlugCtl.Get().fighterPlugSet) {
				// Every fighter with a pin in the neighborhood, including the target, adds
				// AroundNegativeSlope(distance, 3) × 3 to every point in the same way.
				WayPoint pinInNeighborhood = FigurePinInNeighborhood(fighter);
				
				if (pinInNeighborhood == null) {
					continue;
				}
				
				foreach(FigureNeighborhood.Info info in work.wrkNeighborhood) {
					float enemyDistance = (pinInNeighborhood.position -info.wayPoint.position).magnitude;
					info.approachValue += Slope.AroundNegativeSlope(enemyDistance, 3) * 3;
				}
			}

			// Strict greater-than keeps the first point on ties, and a non-empty neighborhood
			// always yields a point even when every score is negative.
			FigureNeighborhood.Info max = work.wrkNeighborhood [0];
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
