/*
 * On activation the enemy turns toward the nearest fighter, or faces left when there is none. It
 * then waits a random time and makes the think task current. Leaving the state clears both the
 * facing helper and the timer.
 */
using System;
using UnityEngine;
using Prirerex;

namespace ValriNex.AI2 {
	/// <summary>
	/// 開始状態
	/// </summary>
	public class StartEnemyAIState : EnemyAIState
	{
		public StartEnemyAIState(EnemyAI ai) : base(ai) {
			waitTimer = new LogicWaitTimer();
			aiFacing = new AIFacing(work);
		}
		public override void OnActive (StateTransitionInfo info)
		{
			FighterPlug plug = AIUtil.NearestFighterPlug(work.figure.bodyPosition);
			Facing facing = Facing.L;
			if (plug != null) {
				facing = ActionUtil.Vector2ToFacing(work.figure.bodyPosition, plug.bodyPosition, Facing.L, 0.01f);
			}
	
			aiFacing.Start(facing, delegate {
				OnEndFacing();
			});
		}
	
		private void OnEndFacing() {
			// Random.value lies in 0..1, so the wait is between 0.3 and 1.3 seconds.
			waitTimer.Start(UnityEngine.Random.value * 1f + 0.3f, delegate(int _n) {
				enemyAI.thinkTask.SetCurrent(null);
			});
		}
	
		public override void OnDeactive (StateTransitionInfo info)
		{
			waitTimer.Clear();
			aiFacing.Clear();
		}
	
		private AIFacing aiFacing;
		private LogicWaitTimer waitTimer;
	}
}
