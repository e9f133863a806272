/*
 * Pulls the figure up over a ledge. On entry it snaps to the climb-up feature and freezes velocity
 * and gravity. It then runs a job chain: climb animation, gravity restore, then a check that ends
 * on landing, after which it finishes in exitState. The feature comes from the parent WallAttitude
 * and is set either by SetCurrentIfEnable or by WallClimb before it switches here.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex.Human {
	/// <summary>
	/// 壁をつたって上にあがる
	/// </summary>
	public class WallClimbUp : ActionState {
		//--------------------------------------------------
		public WallClimbUp(ParamAccessor param) : base(param) {
		}
		
		//--------------------------------------------------
		public ActionState exitState {
			get;
			set;
		}
		Feature feature {
			get {
				return this.FindParent<WallAttitude>(true).pushesFeature;
			}
		}
		//--------------------------------------------------
		/// <summary>
		/// アクティブ開始
		/// </summary>
		public override void OnActive(StateTransitionInfo info) {
			Log.Assert(feature.GetFeatureType() == FeatureType.WallClimbUp);

			Vector2 mv;
			if(a.controller.figure.facing == Facing.R) {
				mv = ColliderUtil.StickyLeftSide(a.groundHitCollider2D, feature.boxCollider2D);
			} else {
				mv = ColliderUtil.StickyRightSide(a.groundHitCollider2D, feature.boxCollider2D);
			}
			
			a.figure.bodyPosition += mv;
			a.figureRigidbody2D.gravityScale = 0f;
			a.figureRigidbody2D.velocity = Vector2.zero;

			// A new queue is built on every activation and its jobs run in order; OnDeactive
			// clears it.
			jobLinear = new JobLinear();
			JobFigureAnim job = new JobFigureAnim(a.controller.figure, "ClimbUp");
			job.animSpeedUpdateType = JobFigureAnim.AnimSpeedUpdateType.ClimbUpAnimationSpeed;
			jobLinear.Add(job);
			jobLinear.Add(new JobAction(
				()=>{
					// Gravity comes back only after the climb animation, so the figure does not
					// drop partway through the climb.
					a.figureRigidbody2D.gravityScale = 1f;
				}
			));
			
			JobLogicRepeatAction waitground = new JobLogicRepeatAction(0.05f, 2f);
			waitground.repeatAction = ()=>{
				// Landing ends the repeat early; after the repeat, endCallback moves to exitState.
				if(a.figure.grounded) {
					waitground.EndRepeat();//地面に着いたら抜け
				}
			};
			jobLinear.Add(waitground);
			jobLinear.endCallback = ()=>{
				exitState.SetCurrent();
			};
			
			jobLinear.Start();
		}
		//--------------------------------------------------
		/// <summary>
		/// アクティブ終了
		/// </summary>
		public override void OnDeactive(StateTransitionInfo info) {
			jobLinear.Clear();
		}

		//--------------------------------------------------
		/// <summary>
		/// 呼吸方法: 壁のぼり
		/// </summary>
		public override FigureActionStateType GetFigureActionStateType() {
			return FigureActionStateType.ClimbUp;
		}

		//==================================================
		
		JobLinear jobLinear;
	}

}
