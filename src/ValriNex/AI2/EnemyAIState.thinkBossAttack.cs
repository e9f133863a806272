/*
 * Runs one boss attack on the locked-on fighter as a serial job list, then returns to the approach
 * sibling through endCallback. Attack queues only a 0.05 second wait when the figure cannot
 * attack, the target is inactive or StartEnemyAttack returns null. Otherwise it issues the attack
 * and queues a job that polls every 0.05 until the figure's action state leaves Attack.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex.AI2 {
	//================================================================================
	/// <summary>
	/// ボス キャラ攻撃
	/// </summary>
	public class BossAttackToFighterAIState : EnemyAIState
	{
		public BossAttackToFighterAIState(EnemyAI ai) : base(ai) 
		{  
			// ジョブ直列
			jobLinear = new JobLinear();
		}
		
		public override void OnActive (StateTransitionInfo info)
		{
			Log.Assert(work.lockOnFighterPlug != null);

			// 攻撃
			jobLinear.Clear();
			// The list is cleared first so that no job from an earlier activation remains. Jobs
			// are queued before endCallback is set and Start is called.
			Attack();

			// 終了コールバック
			jobLinear.endCallback = delegate
			{
				GetSibling<BossApproachToFighterAIState>(true).SetCurrent(null);
			};

			jobLinear.Start();
		}
		
		public override void OnDeactive (StateTransitionInfo info)
		{
			jobLinear.Clear();
		}
		
		private void Attack() {
			// 攻撃できるか
			if (!work.figure.attackExecutable) {
				jobLinear.Add(new JobLogicWaitSecond(0.05f));
				return;
			}
			
			// ロックオンしている戦士が生きるかどうか
			if (!work.lockOnFighterPlug.isActive) {
				jobLinear.Add(new JobLogicWaitSecond(0.05f));
				return;
			}
			
			// 攻撃できるか
			AttackInfo _attackInfo = Logic.request.StartEnemyAttack(enemyPlug.enemyInfo);
			if (_attackInfo == null) {
				jobLinear.Add(new JobLogicWaitSecond(0.05f));
				return;
			}
			
			AttackActionInfo _attackAction = new AttackActionInfo();
			_attackAction.SetAttackFigure(enemyPlug.figure, _attackInfo, work.lockOnFighterPlug.figure);
			work.figure.Attack(_attackAction);
			
			/// 攻撃終了したら終了
			JobLogicRepeatAction repeat = new JobLogicRepeatAction(0.05f, -1f);
			repeat.repeatAction = delegate {
				if (work.figureActionController.figureActionStateType != FigureActionStateType.Attack) {
					repeat.EndRepeat();
				}
			};
			jobLinear.Add(repeat);
		}
		
		/// <summary>
		/// ジョブ制御用
		/// </summary>
		private JobLinear jobLinear;
	}
}
