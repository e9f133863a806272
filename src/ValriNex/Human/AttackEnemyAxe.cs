/*
 * Runs an enemy axe attack. It faces targetPosition, plays the swing, waits attackWait seconds,
 * plays the back animation, and then makes nextState current. Show-weapon animation events switch
 * the weapon object on and off. Deactivation clears the jobs, unsubscribes, and turns the weapon
 * off so it does not stay active when the state is left partway through a swing.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex.Human
{
	public class AttackEnemyAxe : AttackState
	{
		JobLinear jobLinear;

		public AttackEnemyAxe (ParamAccessor param)
			: base (param)
		{
		}

		public override void OnActive (StateTransitionInfo info)
		{
			Log.Assert (nextState != null, "nextStateが指定されてない");

			a.figure.figureAnimationEvent.onShowWeapon += OnShowWeapon;

			// Facing is measured from the body position, and the current facing is passed in as
			// well.
			Facing facing = ActionUtil.Vector2ToFacing (a.figure.bodyPosition, attackActionInfo.targetPosition, a.figure.facing);
			a.figure.SetFacing (facing);

			JobFigureAnim jobAnim = new JobFigureAnim (a.controller.figure, "AxeAttack.Attack");
			jobAnim.stopInsteadOfSkip = true;
			jobAnim.animSpeedUpdateType = JobFigureAnim.AnimSpeedUpdateType.RunAnimationSpeed;

			JobFigureAnim jobAnim2 = new JobFigureAnim(a.controller.figure, "AxeAttack.Back");
			jobAnim2.stopInsteadOfSkip = true;
			jobAnim2.animSpeedUpdateType = JobFigureAnim.AnimSpeedUpdateType.RunAnimationSpeed;

			jobLinear = new JobLinear ();
			jobLinear.Add (jobAnim);
			// The wait sits between the swing and the back animation, so it holds the end pose for
			// attackWait seconds.
			jobLinear.Add (new JobLogicWaitSecond (a.actionParamInfo.attackWait));
			jobLinear.Add (jobAnim2);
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

		/// <summary>
		/// The flag maps directly to the weapon's active state.
		/// </summary>
		void OnShowWeapon (bool flg)
		{
			Log.Assert (a.figure.figureWeapon != null);
			a.figure.figureWeapon.gameObject.SetActive(flg);
		}
	}

}
