/*
 * Plays a slip-down animation with the figure held still and gravity off, then returns to
 * WallClimb. It clears WallClimb's stickyMove first, so the figure keeps its slipped position
 * instead of snapping back. It is entered when WallClimb's slip timer expires.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex.Human {
	/// <summary>
	/// 壁に張り付いてる状態からの滑り落ち
	/// </summary>
	public class WallClimbSlip : ActionState {
		//--------------------------------------------------
		public WallClimbSlip(ParamAccessor param) : base(param) {
			jobLinear = new JobLinear();
		}
	
		//--------------------------------------------------
		/// <summary>
		/// アクティブ開始
		/// </summary>
		public override void OnActive(StateTransitionInfo info) {
			a.figureRigidbody2D.velocity = Vector2.zero;
			a.figureRigidbody2D.gravityScale = 0f;

			JobFigureAnim job = new JobFigureAnim(a.controller.figure, "SlipDown");
			job.stopInsteadOfSkip = true;
			
			jobLinear.Add(job);
			// The order matters: WallClimb.OnActive reads stickyMove to skip the snap and then
			// sets it back to true.
			jobLinear.endCallback = ()=>{
				//固定解除
				this.GetSibling<WallClimb>(true).stickyMove = false;
				//通常に戻る
				this.GetSibling<WallClimb>(true).SetCurrent();
			};
			jobLinear.Start();
		}
		//--------------------------------------------------
		/// <summary>
		/// アクティブ終了
		/// </summary>
		public override void OnDeactive(StateTransitionInfo info) {
			jobLinear.Clear();
			
			a.figureRigidbody2D.gravityScale = 1f;

			//地面判定不可
			a.figure.groundCheck.SetNoGrounded();
			a.figure.groundCheck.SetUpdateBlockTimer(0.1f);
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
