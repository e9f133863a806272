/*
 * While the enemy is under manual control, a FigureHudKeyController drives its enemy figure. The
 * controller is started on activation and ended on deactivation.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex.AI2 {
	//================================================================================
	/// <summary>
	/// 人間によって操作されているとき
	/// </summary>
	public class ManualEnemyAIState : EnemyAIState
	{
		public ManualEnemyAIState(EnemyAI ai) : base(ai) {
			controller = new FigureHudKeyController();
		}
		
		public override void OnActive(StateTransitionInfo info)
		{
			controller.Start(enemyPlug.enemyFigure);
		}

		public override void OnDeactive(StateTransitionInfo info)
		{
			controller.End();
		}
	
		private FigureHudKeyController controller;
	}
}
