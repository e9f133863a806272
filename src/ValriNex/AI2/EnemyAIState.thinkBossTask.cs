/*
 * Top-level boss think state. It fixes the boss's facing, then on every 0.1 repeat tick updates
 * BossFighterWeight and chooses a child state. Outside game status it clears the spawn beam and
 * retreats. With a target it invokes the beam and locks onto the fighter whenever the target
 * changes. With no target it wanders.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex.AI2 {
	public class ThinkBossAIState : EnemyAIState
	{
		public ThinkBossAIState(EnemyAI ai) : base(ai) {
			moveAroundState = new BossMoveAroundAIState(ai);
			lockOnState = new BossLockOnFighterAIState(ai);
			retreatEnemyState = new BossRetreatAIState(ai);
			fighterWeight = new BossFighterWeight(ai);

			repeatTimer = new LogicRepeatTimer();
			
			AddChildNode(moveAroundState);
			AddChildNode(lockOnState);
			AddChildNode(retreatEnemyState);
		}
		
		public override void OnActive(StateTransitionInfo info)
		{
			// Daily quests fix the facing to the right; every other quest type fixes it to the
			// left.
			if (Logic.status.stageInfo.questType == QuestType.Daily) {
				work.figure.SetFixedFacing(true, Facing.R);
			} else {
				work.figure.SetFixedFacing(true, Facing.L);
			}
			repeatTimer.Start(0.1f, delegate(int _n) {
				OnRepeatThink();
			});
			moveAroundState.SetCurrent(null);
		}
		public override void OnDeactive(StateTransitionInfo info)
		{
			repeatTimer.Clear();
		}
		
		private void OnRepeatThink () {
			fighterWeight.UpdateState();

			if (!Logic.status.gameStatusIsGame) {
				work.enemyPlug.ClearSpawnBeam();

				if (!retreatEnemyState.isActive) {
					retreatEnemyState.SetCurrent(null);
				}
			} else {
				if (fighterWeight.targetFighter != null) { 
					work.enemyPlug.InvokeSpawnBeam();

					if (fighterWeight.targetFighter != work.lockOnFighterPlug) {
						// If this call leaves the lock-on state, that state's OnDeactive sets
						// lockOnFighterPlug to null, so the new target is assigned only
						// afterwards.
						SetCurrent(null);
						work.lockOnFighterPlug = fighterWeight.targetFighter;
						lockOnState.SetCurrent(null);
					}
				} else {
					if (!moveAroundState.isActive) {
						moveAroundState.SetCurrent(null);
					}
				}
			}
		}
		
		private BossMoveAroundAIState moveAroundState;
		private BossRetreatAIState retreatEnemyState;
		private BossLockOnFighterAIState lockOnState;
		private BossFighterWeight fighterWeight;
		
		// 繰り返し
		private LogicRepeatTimer repeatTimer;
	}
}
