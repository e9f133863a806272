/*
 * Runs a bow attack. It turns toward targetPosition, picks one of three aim animations from the
 * launch angle, and queues that animation attackCount times before making nextState current. Each
 * show-weapon event with a true flag spawns a bullet from the bow weapon's collider center toward
 * the stored targetPosition. Deactivation clears the jobs and unsubscribes from the event.
 */
using Prirerex;
using UnityEngine;

namespace ValriNex.Human
{
	public class AttackBow : AttackState
	{
		JobLinear jobLinear;

		public AttackBow (ParamAccessor param)
			: base (param)
		{
		}

		public override void OnActive (StateTransitionInfo info)
		{
			Log.Assert (nextState != null, "nextStateが指定されてない");

			a.figure.figureAnimationEvent.onShowWeapon += OnShowWeapon;

			// 射線に応じてアニメーションを変更する
			a.figure.SetFacing (ActionUtil.Vector2ToFacing (a.figure.bodyPosition, attackActionInfo.targetPosition, a.figure.facing));
			float angle = CalcAngle ();
			string ansiName;
			// Example: an angle of 20° gives Attack1, 10° gives Attack2 and -8° gives Attack3. A
			// NaN angle fails both comparisons and gives Attack2.
			if (angle >= 15.0f) {
				ansiName = "BowAttack.Attack1";
			} else if (angle < -5.0f) {
				ansiName = "BowAttack.Attack3";
			} else {
				ansiName = "BowAttack.Attack2";
			}
		
			jobLinear = new JobLinear ();
			for (int i = 0; i < attackActionInfo.attackCount; i++) {
				JobFigureAnim jobAnim = new JobFigureAnim (a.controller.figure, ansiName);
				// Each animation repeat is one attack from attackCount.
				jobAnim.stopInsteadOfSkip = true;
				jobLinear.Add (jobAnim);
			}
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
		}

		void OnShowWeapon (bool flg)
		{
			if (flg == false) {
				return;
			}
			Vector2 pos = a.figure.figureBulletWeapon.boxCollider2DCenter;
			Vector2 targetPos = attackActionInfo.targetPosition;

			a.figure.InvokeSpawnBullet (pos, targetPos);
		}

		public float CalcAngle ()
		{
			BulletInfo info = attackActionInfo.bulletInfo;

			// This is the launch velocity needed to reach targetPosition from the figure's center
			// pivot for the bullet's speed and gravity scale.
			Vector2 vel = ActionUtil.ShootToTargetVelocity (info.velocity, info.gravityScale, a.figure.GetPivotPosition (FigurePivot.Center), attackActionInfo.targetPosition );
			// Dividing by |vx| makes the angle the elevation, independent of facing. Example: a
			// velocity of (4, 4) gives 45°. A vx of 0 with a positive vy gives infinity, whose
			// Atan is 90°.
			return Mathf.Atan (vel.y / Mathf.Abs(vel.x)) * Mathf.Rad2Deg;
		}
	}
}
