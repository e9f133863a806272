/*
 * Runs a boss attack. It plays a randomly chosen attack animation, waits attackWait seconds, and
 * then makes nextState current. Show-weapon events toggle the weapon object, and deactivation
 * hides the weapon.
 */
using Prirerex;

namespace ValriNex.Human
{
	public class AttackEnemyBoss : AttackState
	{
		JobLinear jobLinear;

		public AttackEnemyBoss (ParamAccessor param)
			: base (param)
		{
		}

		public override void OnActive (StateTransitionInfo info)
		{
			Log.Assert (nextState != null, "nextStateが指定されてない");

			a.figure.figureAnimationEvent.onShowWeapon += OnShowWeapon;

			// The suffix comes from RandomRangeInt(1, 3); a result of 2, for example, gives
			// BossAttack.Attack2.
			string animName = string.Format ("BossAttack.Attack{0}", ActionUtil.RandomRangeInt (1, 3));
			JobFigureAnim jobAnim = new JobFigureAnim (a.controller.figure, animName);
			jobAnim.stopInsteadOfSkip = true;
			jobAnim.animSpeedUpdateType = JobFigureAnim.AnimSpeedUpdateType.RunAnimationSpeed;
		
			jobLinear = new JobLinear ();
			jobLinear.Add (jobAnim);
			// The wait runs after the animation, as recovery before the next state.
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
