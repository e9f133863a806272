/*
 * Runs an enemy gun attack. It faces the target from the bullet weapon's center and queues one or
 * three gun animations, each followed by an attackWait pause, before making nextState current.
 * Every show-weapon event with a true flag fires one bullet toward the stored targetPosition.
 * Deactivation clears the jobs and unsubscribes from the event.
 */
using Prirerex;
using UnityEngine;

namespace ValriNex.Human
{
	// 射撃部分共通処理
	public class AttackEnemyGun : AttackState
	{
		JobLinear jobLinear;
		
		public AttackEnemyGun (ParamAccessor param)
			: base (param)
		{
		}

		public override void OnActive (StateTransitionInfo info)
		{
			Log.Assert (nextState != null, "nextStateが指定されてない");

			// 方向決定
			Facing facing = ActionUtil.Vector2ToFacing (a.figure.figureBulletWeapon.boxCollider2DCenter, attackActionInfo.targetPosition, a.figure.facing);
			a.figure.SetFacing (facing);

			a.figure.figureAnimationEvent.onShowWeapon += OnShowWeapon;
			
			// ランダムでなんか小銃ぶっぱなす
			int pattern = ActionUtil.RandomRangeInt (1, 3);
			
			jobLinear = new JobLinear ();
			// Attack1 is always queued, because the pattern is at least 1.
			if (pattern >= 1) {
				JobFigureAnim jobAnim = new JobFigureAnim (a.controller.figure, "GunAttack.Attack1");
				jobAnim.stopInsteadOfSkip = true;
				jobAnim.animSpeedUpdateType = JobFigureAnim.AnimSpeedUpdateType.RunAnimationSpeed;
				
				jobLinear.Add (jobAnim);
				jobLinear.Add (new JobLogicWaitSecond (a.actionParamInfo.attackWait));
			}
			// This block and the next share the >= 2 test. Pattern 1 gives one shot, and pattern 2
			// or more gives three shots, each followed by its own wait.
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
		
		public override void OnDeactive (StateTransitionInfo info)
		{
			// トランジション
			jobLinear.Clear ();
			a.figure.figureAnimationEvent.onShowWeapon -= OnShowWeapon;
		}

		void OnShowWeapon (bool flg)
		{
			// A false flag means the weapon is being hidden, so no shot is fired.
			if (flg == false) {
				return;
			}
			ShotBow ();
		}

		void ShotBow ()
		{
			// ターゲットの座標を再び取得する
			// 反射を考慮した始点とターゲットの座標を求め、弾を作る
			a.figure.SetFacing (ActionUtil.Vector2ToFacing (a.figure.figureBulletWeapon.boxCollider2DCenter, attackActionInfo.targetPosition, a.figure.facing));

			Vector2 pos = a.figure.figureBulletWeapon.boxCollider2DCenter;
			// This is the position stored in AttackActionInfo when the attack was set up. No new
			// target lookup happens here.
			Vector2 targetPos = attackActionInfo.targetPosition;

			a.figure.InvokeSpawnBullet (pos, targetPos);
		}
	}
}
