/*
 * Groups the boss approach and attack states under one parent. Activating it starts with approach,
 * and the two children then hand over to each other. Deactivating it clears lockOnFighterPlug, so
 * a new target has to be written after this state is left.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex.AI2 {
	public class BossLockOnFighterAIState : EnemyAIState
	{
		public BossLockOnFighterAIState(EnemyAI ai) : base(ai) {
			attackToFighter = new BossAttackToFighterAIState(ai);
			approachToFighter = new BossApproachToFighterAIState(ai);

			AddChildNode(attackToFighter);
			AddChildNode(approachToFighter);
		}
		
		public override void OnActive(StateTransitionInfo info)
		{
			Log.Assert(work.lockOnFighterPlug != null);
			approachToFighter.SetCurrent(null);
		}
		public override void OnDeactive(StateTransitionInfo info)
		{
			work.lockOnFighterPlug = null;
		}

		/// <summary>
		/// 戦士へ攻撃
		/// </summary>
		private BossAttackToFighterAIState attackToFighter;

		/// <summary>
		/// 戦士近付く
		/// </summary>
		private BossApproachToFighterAIState approachToFighter;
	}
}
