/*
 * Handles death in water. It stops the parent WaterAttitude's transition checks so the figure
 * stays in water, sets the floater to sinking, and reports death start and end to the controller.
 * A swimmer plays a drowning animation before the end signal; a non-swimmer waits 3 seconds
 * instead. Leaving the state cancels any pending jobs and turns the transition checks back on.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex.Human {
	public class WaterDead : DeadState {
		//--------------------------------------------------
		public WaterDead(ParamAccessor param) : base(param) {
			jobLinear = new JobLinear();
		}
		
		//--------------------------------------------------
		/// <summary>
		/// アクティブ開始
		/// </summary>
		public override void OnActive(StateTransitionInfo info) {
			a.controller.InvokeDeadStart();
			waterAttitude.transitionCheck = false;
			waterAttitude.waterFloatingFigure.SetSinking();
			
			if(a.actionParamInfo.swim) {
				jobLinear.Add( new JobFigureAnim(a.controller.figure, "Drown") );
				jobLinear.Add( new JobAction(()=>{
					a.controller.InvokeDeadEnd();
				}));
			} else {
				jobLinear.Add( new JobLogicWaitSecond(3f) );
				jobLinear.Add( new JobAction(()=>{
					a.controller.InvokeDeadEnd();
				}));
			}
			jobLinear.Start();
		}
		//--------------------------------------------------
		/// <summary>
		/// アクティブ終了
		/// </summary>
		public override void OnDeactive(StateTransitionInfo info) {
			jobLinear.Clear();
			
			this.FindParent<WaterAttitude>(true).transitionCheck = true;
		}



		//--------------------------------------------------
		WaterAttitude waterAttitude {
			get {
				// The parent is looked up on first use and cached afterwards.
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
