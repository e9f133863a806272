/*
 * A sword jump attack: on activation the figure turns to the target, leaps on a velocity aimed at
 * it and plays the forward attack, then moves to nextState when its jobs end. One job waits for
 * the jump's peak to play the end animation, while another waits for landing and cuts it short.
 * Animation events show and hide the weapon until deactivation hides it.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex.Human
{
	// 剣のジャンプ攻撃---------------------------------------------------------------------------------

	public class AttackSwordJump : AttackState
	{
		private Prirerex.JobLinear jobLinear;
		public AttackSwordJump(ParamAccessor param)
			:base(param)
		{
			jobLinear = new Prirerex.JobLinear();
		}
		public override void OnActive(Prirerex.StateTransitionInfo info)
		{
			Log.Assert(nextState != null, "nextStateが指定されてない");

			a.figure.figureAnimationEvent.onShowWeapon += OnShowWeapon;

			a.figure.SetFacing(ActionUtil.Vector2ToFacing(a.bodyPosition, attackActionInfo.targetPosition, a.figure.facing, 0.01f));
			
			Vector2 figure_pos = a.figure.bodyPosition;


            // 左右どちらかの端から侵入してきて目標地点に飛ぶ放物線
			Vector2 target = attackActionInfo.targetPosition;
			// The second point mirrors the figure across the target at the figure's height: a
			// figure at x 2 with a target at x 5 gives x 8.
			Vector2 top_pos = new Vector2( target.x + target.x - figure_pos.x , figure_pos.y);

			Vector2 dist;
			bool sedge_side_jump = ActionUtil.FigureGroundJumpVelocity(a.figure, target, top_pos, out dist);
			
			// With no velocity found the figure stays in place while the attack still plays.
			if (!sedge_side_jump)
			{
				dist = Vector2.zero;
			}
			dist = ActionUtil.VectorLimit(dist, a.actionParamInfo.maxJumpVelocity);
			
			// The ground is dropped and blocked for 0.1 s so the ground just left does not end the
			// attack at take-off.
			a.figure.groundCheck.SetNoGrounded();
			a.figure.groundCheck.SetUpdateBlockTimer(0.1f);

			a.figureRigidbody2D.velocity = Vector2.zero;
			// Zeroing first makes the impulse of dist times mass set the velocity to exactly dist.
			a.figureRigidbody2D.AddForce(dist * a.figureRigidbody2D.mass, ForceMode2D.Impulse);
			
			a.figure.PlayAnimation("SwordAttack.Forward");


			
			JobParallel jjump_parallel = new JobParallel();
			jjump_parallel.Add(MakeAttackJob(dist));
			
			JobLinear jattack_linear = new JobLinear();
			jattack_linear.Add(new JobFigureWaitGrounded(a.figure));
			jattack_linear.Add(new JobAction( ()=>{
				jjump_parallel.SkipAndEnd();
			}));
			
			JobParallel jjump_attack_parallel = new JobParallel();
			jjump_attack_parallel.Add(jjump_parallel);
			jjump_attack_parallel.Add(jattack_linear);
			
			jobLinear.Add(jjump_attack_parallel);
			jobLinear.endCallback = () => 
			{
				nextState.SetCurrent(null);
			};

			jobLinear.Start();
		}
		public override void OnDeactive(Prirerex.StateTransitionInfo info)
		{
			// Clearing the jobs keeps their callbacks from changing state after this one has left.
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
		private Prirerex.Job MakeAttackJob(Vector2 velocity)
		{
			Prirerex.JobLinear job_linear = new Prirerex.JobLinear();

			// 身体がピークに達するのを待つ
			float jmptime = ActionUtil.FigureJumpMaxTime(velocity.y);
			job_linear.Add(new JobLogicWaitSecond(jmptime));
			
			job_linear.Add(MakeJobFigureAnim("ForwardEnd"));

			return job_linear;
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
