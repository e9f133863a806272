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
			// The apex mirrors the fighter across the target horizontally at the fighter's current
			// height; e.g. fighter x=2, target x=5 gives apex x=8.
			Vector2 top_pos = new Vector2( target.x + target.x - figure_pos.x , figure_pos.y);

			Vector2 dist;
			bool sedge_side_jump = ActionUtil.FigureGroundJumpVelocity(a.figure, target, top_pos, out dist);
			
			// When no ground jump reaches the target, the fighter stays in place rather than using
			// an undefined velocity.
			if (!sedge_side_jump)
			{
				dist = Vector2.zero;
			}
			// Clamped so a far target cannot launch the fighter faster than the configured maximum
			// jump velocity.
			dist = ActionUtil.VectorLimit(dist, a.actionParamInfo.maxJumpVelocity);
			
			// Ground detection is forced off and held for 0.1 s so the fighter is not judged
			// grounded on the launch frame, which would end the landing wait at once.
			a.figure.groundCheck.SetNoGrounded();
			a.figure.groundCheck.SetUpdateBlockTimer(0.1f);

			// Velocity is zeroed before the impulse so the leap does not add to leftover motion;
			// multiplying by mass makes the impulse equal the target velocity.
			a.figureRigidbody2D.velocity = Vector2.zero;
			a.figureRigidbody2D.AddForce(dist * a.figureRigidbody2D.mass, ForceMode2D.Impulse);
			
			a.figure.PlayAnimation("SwordAttack.Forward");


			
			JobParallel jjump_parallel = new JobParallel();
			jjump_parallel.Add(MakeAttackJob(dist));
			
			JobLinear jattack_linear = new JobLinear();
			// Landing cuts short whatever is left of the attack animation, so the state never
			// outlasts the jump.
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
				// The caller must set nextState before activation; the whole job chain hands
				// control to it when done.
				nextState.SetCurrent(null);
			};

			jobLinear.Start();
		}
		public override void OnDeactive(Prirerex.StateTransitionInfo info)
		{
			// Clearing the jobs first keeps the end callback from firing after the state has
			// already been left.
			jobLinear.Clear();

			a.figure.figureAnimationEvent.onShowWeapon -= OnShowWeapon;
			// The weapon is hidden on exit in case the animation event that hides it never
			// arrived.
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
			// Stopping instead of skipping leaves the animation where it is when the job is cut
			// short by landing.
			result.stopInsteadOfSkip = true;
			result.animSpeedUpdateType = JobFigureAnim.AnimSpeedUpdateType.RunAnimationSpeed;
			return result;
		}
	}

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

			// No jump when airborne or when the target is within 0.01 of the body; the attack then
			// happens in place.
			if (a.figure.grounded == false || (attackActionInfo.targetPosition - a.figure.bodyPosition).magnitude <= 0.01f)
			{
				jumpEnable = false;
			}
			else
			{
				jumpEnable = true;
			}

			
			
			// The arc peaks halfway between fighter and target, 1 unit above the fighter; e.g.
			// fighter (0,0), target (4,0) gives (2,1).
			Vector2 top_pos    = new Vector2( (a.bodyPosition.x + attackActionInfo.targetPosition.x) * 0.5f, a.bodyPosition.y + 1.0f );
			// The return offsets are taken before leaving, so the jump back retraces the approach
			// relative to wherever the fighter lands.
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
			// Horizontal speed is dropped after landing so the fighter does not slide; vertical
			// speed is kept.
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
			
			// A fighter that left the ground in mid-combo does not start another jump.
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
			
			a.figure.groundCheck.SetNoGrounded();
			a.figure.groundCheck.SetUpdateBlockTimer(0.1f);
			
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
