/*
 * Walks the figure along the water bottom with the floater set to sinking. Each physics step it
 * picks a stand or walk animation from horizontal speed, and allows jump and attack only when
 * grounded with the head out of water. A swimmer leaves for WaterToSurface as soon as the head is
 * under water or ground is lost. A non-swimmer keeps walking while grounded and dies after more
 * than UnableSwimDeadEndTimer seconds with the head under water.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex.Human {
	/// <summary>
	/// 水中底面移動移動
	/// </summary>
	public class WaterMoveBottom : ActionState {
		const float UnableSwimDeadEndTimer = 2f;

		//--------------------------------------------------
		public WaterMoveBottom(ParamAccessor param) : base(param) {
			waitTimer = new LogicWaitTimer();
			jobLinear = new JobLinear();
		}

		//--------------------------------------------------
		/// <summary>
		/// アクティブ開始
		/// </summary>
		public override void OnActive(StateTransitionInfo info) {
			
			// Zero starts the count of time spent under water; a negative value marks that death
			// has already been triggered.
			deadEndTimer = 0f;
			//
			waterAttitude.waterFloatingFigure.SetSinking();
			
			waitTimer.Clear();
			
			// None forces SetStand past its early return.
			playerState = State.None;
			SetStand();
		}
		//--------------------------------------------------
		/// <summary>
		/// アクティブ終了
		/// </summary>
		public override void OnDeactive(StateTransitionInfo info) {
			jobLinear.Clear();
			waitTimer.Clear();
			
			a.controller.ResetEnableFlg();
		}

		//--------------------------------------------------
		/// <summary>
		/// 変化チェック
		/// </summary>
		public override void FixedUpdate() {
			// Horizontal speed under 0.01 counts as standing; anything faster counts as walking.
			if(Mathf.Abs(a.figureRigidbody2D.velocity.x) < 0.01f) {
				SetStand();
			} else {
				SetWalk();
			}
			bool headInWater = FigureActionUtil.HeadInWater(a);
			bool grounded = a.figure.grounded;
			// Both flags hold only when grounded with the head out of water; OnDeactive resets
			// them.
			a.controller.jumpEnable = !headInWater && grounded;
			a.controller.attackEnable = !headInWater && grounded;
			
			
			//泳げる
			if(a.actionParamInfo.swim) {
				//頭が水中、または底から離れた
				if(headInWater || !grounded) {
					this.GetSibling<WaterToSurface>(true).SetCurrent();
					return;
				}
				
				//移動計算
				Move();
				
			} else {
				//移動計算
				if(grounded) {
					//移動できるのは陸上のみ
					Move();
				}
				//濡れ継続時間
				UpdateDeadEndTimer(grounded, headInWater);
			}
		}
		
		//--------------------------------------------------
		void Move() {
			FigureActionUtil.MoveHorizontalWater(a);
		}
		
		
		//--------------------------------------------------
		void SetStand() {
			if(playerState == State.Stand) {
				return;
			}
			playerState = State.Stand;
			SetStandJob();
		}
		void SetStandJob() {
			jobLinear.Clear();
			// Each pick is an even chance of Stand or StandCloseEye. The method sets itself as
			// endCallback, so the idle loops until a walk clears the queue.
			if(Random.value < 0.5f) {
				jobLinear.Add( new JobFigureAnim(a.controller.figure, "Stand") );
			} else {
				jobLinear.Add( new JobFigureAnim(a.controller.figure, "StandCloseEye") );
			}
			jobLinear.endCallback = SetStandJob;
			jobLinear.Start();
		}
		
		
		//--------------------------------------------------
		void SetWalk() {
			if(playerState == State.Walk) {
				return;
			}
			waitTimer.Clear();
			
			playerState = State.Walk;
			jobLinear.Clear();
			jobLinear.Add( new JobFigureAnim(a.controller.figure, "Walk") );
			jobLinear.Start();
		}

		void UpdateDeadEndTimer(bool grounded, bool head_in) {
			// After death is triggered the timer is -1, so InvokeWaterBottom and the switch to
			// WaterDead fire only once.
			if(deadEndTimer < 0f) {
				return;
			}
			
			if(head_in) {
				// Time under water adds up one fixedDeltaTime per step, and any step with the head
				// out resets it. For example, at 0.02 s steps the total first exceeds 2 after
				// about 101 consecutive submerged steps.
				deadEndTimer += Time.fixedDeltaTime;
				if(deadEndTimer > UnableSwimDeadEndTimer) {
					deadEndTimer = -1f;
					
					a.controller.InvokeWaterBottom();
					this.GetSibling<WaterDead>(true).SetCurrent();
				}
			} else {
				deadEndTimer = 0f;
			}
		}
		
		//--------------------------------------------------
		/// <summary>
		/// 呼吸方法: 水底
		/// </summary>
		public override FigureActionStateType GetFigureActionStateType() {
			return FigureActionStateType.WaterBottom;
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
		

		public enum State {
			None,
			Stand,//立ち
			Walk,//歩き
		}
		public State playerState;

		WaterAttitude mWaterAttitude;
		LogicWaitTimer waitTimer;
		
		JobLinear jobLinear;
		float deadEndTimer;
	}

}
