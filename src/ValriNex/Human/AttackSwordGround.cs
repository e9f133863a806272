/*
 * Plays a ground sword attack as a linear job sequence: leap to the target, land, swing one to
 * three times depending on attackCount, leap back by the same offset, stop sliding, then switch to
 * nextState. OnActive turns the figure to face the target and subscribes to the weapon show event.
 * OnDeactive clears the jobs, unsubscribes and hides the weapon.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex.Human
{
	//  剣の攻撃---------------------------------------------------------------------------------

	public class AttackSwordGround : AttackState
	{
		private Prirerex.JobLinear jobLinear;
		private bool jumpEnable;
		public AttackSwordGround(ParamAccessor param)
			:base(param)
		{
		}
		public override void OnActive(Prirerex.StateTransitionInfo info)
		{
			Log.Assert(nextState != null, "nextStateが指定されてない");

			Facing cur_facing = ActionUtil.Vector2ToFacing(a.bodyPosition, attackActionInfo.targetPosition, a.figure.facing, 0.01f);

			a.figure.figureAnimationEvent.onShowWeapon += OnShowWeapon;
			a.figure.SetFacing(cur_facing);

			// Leaps are skipped when the figure is airborne at the start or the target is within
			// 0.01 of the body.
			if (a.figure.grounded == false || (attackActionInfo.targetPosition - a.figure.bodyPosition).magnitude <= 0.01f)
			{
				jumpEnable = false;
			}
			else
			{
				jumpEnable = true;
			}

			
			
			// Return offsets are taken relative to the target before moving, then later applied to
			// wherever the figure stands. With body (0,0) and target (4,0), top_pos is (2,1) and
			// the offsets are (-2,1) and (-4,0), so from a landing at (4,0) the way back peaks at
			// (2,1) and lands at (0,0).
			Vector2 top_pos    = new Vector2( (a.bodyPosition.x + attackActionInfo.targetPosition.x) * 0.5f, a.bodyPosition.y + 1.0f );
			Vector2 back_offset_top = top_pos - attackActionInfo.targetPosition;
			Vector2 back_offset_target = a.bodyPosition - attackActionInfo.targetPosition;

			jobLinear = new Prirerex.JobLinear();

			// 敵までジャンプ
			jobLinear.Add(new JobAction(()=>{ JumpToTarget(top_pos, attackActionInfo.targetPosition); if (jumpEnable) { a.figure.PlayAnimation("SwordAttack.Forward"); } }));
			jobLinear.Add(new JobFigureWaitGrounded(a.figure));

			// ダメージ補正
			jobLinear.Add(new JobAction(()=>{ attackActionInfo.ResetTotalHitHP();}));

			// 攻撃１
			jobLinear.Add(MakeJobFigureAnim("SwordAttack.Attack1"));

			// 攻撃２
			if (attackActionInfo.attackCount >= 2)
			{
				jobLinear.Add(new JobAction(()=>{ attackActionInfo.ResetTotalHitHP();}));
				jobLinear.Add(MakeJobFigureAnim("SwordAttack.Attack2"));
			}

			// 攻撃３
			if (attackActionInfo.attackCount >= 3)
			{
				jobLinear.Add(new JobAction(()=>{ attackActionInfo.ResetTotalHitHP();}));
				jobLinear.Add(MakeJobFigureAnim("SwordAttack.Attack3"));
			}

			// 戻る
			jobLinear.Add(new JobAction(()=>{ JumpToTarget(a.bodyPosition + back_offset_top, a.bodyPosition + back_offset_target); if (jumpEnable) { a.figure.PlayAnimation("SwordAttack.Backward"); } }));
			jobLinear.Add(new JobFigureWaitGrounded(a.figure));
			// Horizontal velocity is zeroed after the return landing so the figure does not slide,
			// and vertical velocity is kept.
			jobLinear.Add(new JobAction(()=>{ a.figureRigidbody2D.velocity = new Vector2(0.0f , a.figureRigidbody2D.velocity.y);}));
			
			// 終了
			jobLinear.endCallback = () => 
			{
				nextState.SetCurrent(null);
			};
			
			jobLinear.Start();
		}
		private void JumpToTarget(Vector2 top, Vector2 target)
		{
			if (jumpEnable == false)
			{
				return;
			}
			
			if (a.figure.groundCheck.grounded == false)
			{
				return;
			}
			
			Vector2 dist;
			bool sedge_side_jump = ActionUtil.FigureGroundJumpVelocity(a.figure, top, target, out dist);
			
			if (sedge_side_jump == false)
			{
				dist = Vector2.zero;
			}
			
			// The grounded flag is cleared and its updates are blocked for 0.1 s, so the following
			// wait-for-ground job is not met at take-off.
			a.figure.groundCheck.SetNoGrounded();
			a.figure.groundCheck.SetUpdateBlockTimer(0.1f);
			
			// Velocity is zeroed, then an impulse of dist times mass gives a new velocity equal to
			// dist. When no jump velocity is found, dist is zero and the figure just stops.
			a.figureRigidbody2D.velocity = Vector2.zero;
			a.figureRigidbody2D.AddForce(dist * a.figureRigidbody2D.mass, ForceMode2D.Impulse);
			
		}
		public override void OnDeactive(Prirerex.StateTransitionInfo info)
		{
			jobLinear.Clear();

			a.figure.figureAnimationEvent.onShowWeapon -= OnShowWeapon;
			if(a.figure.figureWeapon != null)
			{
				a.figure.figureWeapon.gameObject.SetActive(false);
			}
		}
		private void OnShowWeapon(bool flg)
		{
			Prirerex.Log.Assert(a.figure.figureWeapon != null);
			a.figure.figureWeapon.gameObject.SetActive(flg);
		}
		private JobFigureAnim MakeJobFigureAnim(string statename)
		{
			JobFigureAnim result = new JobFigureAnim(a.figure, statename);
			result.stopInsteadOfSkip = true;
			result.animSpeedUpdateType = JobFigureAnim.AnimSpeedUpdateType.RunAnimationSpeed;
			return result;
		}
	}
}
