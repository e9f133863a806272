/*
 * On activation, computes the boss's facing once, from its body toward its spawn start waypoint
 * with Facing.L passed as the fallback, and starts AIMoveFacing in that facing. Deactivation
 * clears the AIMoveFacing.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex.AI2 {
	//================================================================================
	/// <summary>
	/// ボス専用 後退
	/// </summary>
	public class BossRetreatAIState : EnemyAIState
	{
		public BossRetreatAIState(EnemyAI _ai) : base(_ai) {
			moveFacing = new AIMoveFacing(work);
		}

		public override void OnActive (StateTransitionInfo info)
		{
			Facing facing = ActionUtil.Vector2ToFacing(enemyPlug.figure.bodyPosition, enemyPlug.enemySpawnParam.startStageWayPoint.wayPoint.position, Facing.L, 0.01f);
			moveFacing.Start(facing);
		}

		public override void OnDeactive (StateTransitionInfo info)
		{
			moveFacing.Clear();
		}

		private AIMoveFacing moveFacing;
	}
}
