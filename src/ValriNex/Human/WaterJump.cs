/*
 * Jumps out of water. After the jump animation it ends the floater, zeroes velocity, blocks ground
 * detection for 0.5 s and applies an impulse of jumpVelocity limited by waterMaxJumpVelocity. It
 * then checks repeatedly until the figure is out of water and switches to the ground attitude. The
 * parent's transition checks stay off for the whole state so the water attitude does not switch
 * away first, and horizontal input still moves the figure each step.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex.Human {
	/// <summary>
	/// 水中ジャンプ
	/// </summary>
	public class WaterJump : JumpState {
		//--------------------------------------------------
		public WaterJump(ParamAccessor param) : base(param) {
		}

		//==================================================
		//--------------------------------------------------
		/// <summary>
		/// アクティブ開始
		/// </summary>
		public override void OnActive(StateTransitionInfo info) {
			// Pause sets gravity to zero, so the figure holds still during the wind-up animation.
			waterAttitude.waterFloatingFigure.SetPause();
			waterAttitude.transitionCheck = false;

			//
			jobLinear = new JobLinear();
			//予行
			jobLinear.Add( new JobFigureAnim(a.figure, "Jump") );

			//水から離す
			jobLinear.Add( new JobAction(()=>{
				// Ending the floater restores gravity 1 and ground drag before the launch; the
				// later End in WaterAttitude.OnDeactive then returns early.
				this.FindParent<WaterAttitude>(true).waterFloatingFigure.End();
				
				a.figure.figureRigidbody2D.velocity = Vector2.zero;
				//地面判定不可
				a.figure.groundCheck.SetNoGrounded();
				a.figure.groundCheck.SetUpdateBlockTimer(0.5f);

				//上方向
				Vector2 vec = ActionUtil.VectorLimit (this.jumpVelocity, a.actionParamInfo.waterMaxJumpVelocity);
				// Multiplying by mass turns the target velocity into an impulse, so the speed
				// change equals vec whatever the mass.
				a.figureRigidbody2D.AddForce(vec * a.figureRigidbody2D.mass, ForceMode2D.Impulse);
			}));
			
			JobLogicRepeatAction jobwait = new JobLogicRepeatAction(0.05f, 0.25f);
			jobwait.repeatAction = ()=>{
				if(!FigureActionUtil.InWater(a)) {
					//水から脱した
					jobwait.EndRepeat();
				}
			};
			jobLinear.Add(jobwait);
			
			//終わり
			jobLinear.Add( new JobAction(()=>{
				// The ground attitude is a sibling of the parent, not of this state, so the switch
				// goes through the parent.
				this.FindParent<WaterAttitude>(true).GetSibling<GroundAttitude>(true).SetCurrent();
			}));
			
			jobLinear.Start();
		}
		//--------------------------------------------------
		/// <summary>
		/// アクティブ終了
		/// </summary>
		public override void OnDeactive(StateTransitionInfo info) {
			waterAttitude.transitionCheck = true;
			jobLinear.Clear();
		}

		//--------------------------------------------------
		public override void FixedUpdate() {
			if(a.figure.horizontalMove != 0) {
				FigureActionUtil.MoveHorizontal(a);
			}
		}


		//==================================================
		WaterAttitude waterAttitude {
			get {
				if(mWaterAttitude == null) {
					mWaterAttitude = this.FindParent<WaterAttitude>(true);
				}
				return mWaterAttitude;
			}
		}
		
		
		WaterAttitude mWaterAttitude;



		JobLinear jobLinear;
	}

	
}
