/*
 * Handles an upright hit: turns toward the attacker, optionally knocks the figure back, plays the
 * Damage animation, waits extra time if alive and not kneeling, then moves to aliveState or
 * normalDeadState.
 */
using UnityEngine;

namespace ValriNex.Human
{
	// ダメージ状態（直立上でダメージを受けた状態）-------------------------------------------
	public class DamageNormal : DamageState
	{
		public DamageNormal(ParamAccessor param)
			:base(param)
		{
			// Built once and cleared at each activation.
			jobLinear = new Prirerex.JobLinear();
		}
		Prirerex.JobLinear jobLinear;
		public override void OnActive(Prirerex.StateTransitionInfo info)
		{
			Facing current_facing = ActionUtil.Vector2ToFacing(a.bodyPosition, damageActionInfo.attackPosition, a.figure.facing, 0.01f);
			a.figure.SetFacing(current_facing);

            if (damageActionInfo.blowUp)
			{
				float flip = (float)ActionUtil.Flip(current_facing);
				// The arc peaks one unit sideways and one up, then lands 1.5 units sideways; with
				// flip -1 from body (0,0), that gives top (-1,1) and target (-1.5,0). No impulse
				// is applied when no jump velocity is found.
				Vector2 top_pos    = new Vector2(   1.0f * flip       , 1.0f ) + a.figure.bodyPosition;
				Vector3 target_pos = new Vector2( 1.5f * flip       , 0.0f ) + a.figure.bodyPosition;

				Vector2 dist;
				bool sedge_side_jump = ActionUtil.FigureGroundJumpVelocity(a.figure, top_pos, target_pos, out dist);

				if (sedge_side_jump == true)
				{
					a.figureRigidbody2D.velocity = Vector2.zero;
					a.figureRigidbody2D.AddForce(dist * a.figureRigidbody2D.mass, ForceMode2D.Impulse);

				}
			}

			jobLinear.Clear();
			jobLinear.Add(new JobFigureAnim(a.controller.figure, "Damage"));

			// 生存の場合かつ、膝ついてない場合は一定時間追加で、動けなくなる
			if (damageActionInfo.isAlive && !a.figure.kneeling)
			{
				jobLinear.Add(new JobLogicWaitSecond(a.actionParamInfo.damageWait));
			}
			
			jobLinear.endCallback = () => 
			{
				if (damageActionInfo.isAlive)
				{
					aliveState.SetCurrent(null);
				}
				else
				{
					normalDeadState.SetCurrent(null);
				}
			};
			jobLinear.Start();
		}
		public override void OnDeactive(Prirerex.StateTransitionInfo info)
		{
			jobLinear.Clear();
		}

	}
}
