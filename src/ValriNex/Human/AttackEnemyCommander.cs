/*
 * Runs a commander attack. It faces targetPosition from the body and queues gun animations, each
 * followed by an attackWait pause, with a random pattern deciding how many. When the jobs finish,
 * nextState becomes current. It does not subscribe to show-weapon events, so this state spawns no
 * bullets itself.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex.Human
{
	public class AttackEnemyCommander : AttackState
	{
		JobLinear jobLinear;

		public AttackEnemyCommander (ParamAccessor param)
			: base (param)
		{
		}

		public override void OnActive (StateTransitionInfo info)
		{
			Log.Assert (nextState != null, "nextStateが指定されてない");

			// 方向決定
			Facing facing = ActionUtil.Vector2ToFacing (a.bodyPosition, attackActionInfo.targetPosition, a.figure.facing);
			a.figure.SetFacing (facing);

			// ランダムでなんか小銃ぶっぱなす
			int pattern = ActionUtil.RandomRangeInt (1, 3);
			
			jobLinear = new JobLinear ();
			// RandomRangeInt starts at 1, so Attack1 is always queued.
			if (pattern >= 1) {
				JobFigureAnim jobAnim = new JobFigureAnim (a.controller.figure, "GunAttack.Attack1");
				jobAnim.stopInsteadOfSkip = true;
				jobAnim.animSpeedUpdateType = JobFigureAnim.AnimSpeedUpdateType.RunAnimationSpeed;

				jobLinear.Add (jobAnim);
				jobLinear.Add (new JobLogicWaitSecond (a.actionParamInfo.attackWait));
			}
			// This block and the next both test pattern >= 2. A pattern of 1 therefore queues one
			// shot, and a pattern of 2 or more queues all three.
			if (pattern >= 2) {
				JobFigureAnim jobAnim = new JobFigureAnim (a.controller.figure, "GunAttack.Attack2");
				jobAnim.stopInsteadOfSkip = true;
				jobAnim.animSpeedUpdateType = JobFigureAnim.AnimSpeedUpdateType.RunAnimationSpeed;

				jobLinear.Add (jobAnim);
				jobLinear.Add (new JobLogicWaitSecond (a.actionParamInfo.attackWait));
			}
			if (pattern >= 2) {
				JobFigureAnim jobAnim = new JobFigureAnim (a.controller.figure, "GunAttack.Attack3");
				jobAnim.stopInsteadOfSkip = true;
				jobAnim.animSpeedUpdateType = JobFigureAnim.AnimSpeedUpdateType.RunAnimationSpeed;

				jobLinear.Add (jobAnim);
				jobLinear.Add (new JobLogicWaitSecond (a.actionParamInfo.attackWait));
			}
			jobLinear.endCallback = delegate {
				nextState.SetCurrent(null);
			};
			jobLinear.Start ();
		}

		/// <summary>
		/// Only the job list is cleared here, because nothing was subscribed and no weapon was
		/// shown.
		/// </summary>
		public override void OnDeactive (StateTransitionInfo info)
		{
			// トランジション
			jobLinear.Clear ();
		}
		
	}
}
