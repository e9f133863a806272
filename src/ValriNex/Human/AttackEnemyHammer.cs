/*
 * Runs an enemy hammer attack. It faces targetPosition, plays one attack animation, waits
 * attackWait seconds, and then makes nextState current. Show-weapon events switch the weapon
 * object on and off. Deactivation clears the jobs, unsubscribes, and hides the weapon in case the
 * state is left while it is shown.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex.Human
{
	public class AttackEnemyHammer : AttackState
	{
		JobLinear jobLinear;

		public AttackEnemyHammer (ParamAccessor param)
			: base (param)
		{
		}

		public override void OnActive (StateTransitionInfo info)
		{
			Log.Assert (nextState != null, "nextStateが指定されてない");

			a.figure.figureAnimationEvent.onShowWeapon += OnShowWeapon;

			// Facing is measured from the body toward the stored target position.
			Facing facing = ActionUtil.Vector2ToFacing (a.figure.bodyPosition, attackActionInfo.targetPosition, a.figure.facing);
			a.figure.SetFacing (facing);

			JobFigureAnim jobAnim = new JobFigureAnim (a.controller.figure, "NormalAttack.Attack");
			jobAnim.stopInsteadOfSkip = true;
			jobAnim.animSpeedUpdateType = JobFigureAnim.AnimSpeedUpdateType.RunAnimationSpeed;

			jobLinear = new JobLinear ();
			jobLinear.Add (jobAnim);
			// The attackWait pause follows the swing before the state moves on.
			jobLinear.Add (new JobLogicWaitSecond (a.actionParamInfo.attackWait));
			jobLinear.endCallback = delegate {
				nextState.SetCurrent(null);
			};
			jobLinear.Start ();
		}

		public override void OnDeactive (StateTransitionInfo info)
		{
			// トランジション
			jobLinear.Clear ();
			a.figure.figureAnimationEvent.onShowWeapon -= OnShowWeapon;

			if (a.figure.figureWeapon != null) {
				a.figure.figureWeapon.gameObject.SetActive (false);
			}
		}

		void OnShowWeapon (bool flg)
		{
			Log.Assert (a.figure.figureWeapon != null);
			a.figure.figureWeapon.gameObject.SetActive(flg);
		}
	}

}
