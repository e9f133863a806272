/*
 * Holds the figure against a wall feature with gravity off and plays a looping cling or idle
 * animation depending on vertical input. On entry it may snap the body flush to the feature and
 * starts a timer whose expiry hands over to the slip state; the delay depends on climbUpTechnic.
 * On each physics step it leaves to exitState when input points away from the wall or the hand no
 * longer touches the feature. It switches to WallClimbUp when a climb-up feature is touched. The
 * feature is read from and written to the parent WallAttitude, so all wall states share it.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex.Human {
	/// <summary>
	/// 壁に張り付いてる状態
	/// </summary>
	public class WallClimb : ActionState {
		//--------------------------------------------------
		public WallClimb(ParamAccessor param) : base(param) {
			waitTimer = new LogicWaitTimer();
			jobLinear = new JobLinear();
			// Starts true. The slip state clears it before returning here, so that one re-entry
			// skips the snap.
			stickyMove = true;
		}
	
		//--------------------------------------------------
		Feature feature {
			get {
				return this.FindParent<WallAttitude>(true).pushesFeature;
			}
			set {
				 this.FindParent<WallAttitude>(true).pushesFeature = value;
			}
		}
		//--------------------------------------------------
		public ActionState exitState { //全部終わったら戻る状態
			get;
			set;
		}
		//--------------------------------------------------
		public bool stickyMove {
			get;
			set;
		}
		//--------------------------------------------------
		/// <summary>
		/// アクティブ開始
		/// </summary>
		public override void OnActive(StateTransitionInfo info) {
			Log.Assert(feature != null, "featureTriggerが指定されてない");
			Log.Assert(feature.GetFeatureType() == FeatureType.WallCling);


			//位置微調整
			if(stickyMove) {
				Vector2 mv;
				if(a.controller.figure.facing == Facing.R) {
					mv = ColliderUtil.StickyLeftSide(a.groundHitCollider2D, feature.boxCollider2D);
				} else {
					mv = ColliderUtil.StickyRightSide(a.groundHitCollider2D, feature.boxCollider2D);
				}
				a.figure.bodyPosition += mv;
			}
			// Reset to true so that only the single entry right after a slip skips the snap.
			stickyMove = true;
			
			// Each activation restarts the slip timer, so coming back from a slip grants the full
			// delay again.
			waitTimer.Start(CalcSlipWaitTimer(), OnSlipTimer);

			// Zero velocity and gravity keep the figure in place; OnDeactive restores gravity to
			// 1.
			a.figureRigidbody2D.velocity = Vector2.zero;
			a.figureRigidbody2D.gravityScale = 0f;
			// None forces SetState past its early return so the idle animation starts.
			playerState = State.None;
			SetState(State.Idle);
		}
		//--------------------------------------------------
		/// <summary>
		/// アクティブ終了
		/// </summary>
		public override void OnDeactive(StateTransitionInfo info) {
			jobLinear.Clear();
			waitTimer.Clear();
			a.figureRigidbody2D.gravityScale = 1f;
			a.controller.ResetEnableFlg();
			//地面判定不可
			a.figure.groundCheck.SetNoGrounded();
			a.figure.groundCheck.SetUpdateBlockTimer(0.1f);
		}

		//--------------------------------------------------
		public override void FixedUpdate() {
			
			//真っすぐ壁の方向を見ていなかったら離れる
			if(a.controller.horizontalMove != 0 && a.controller.horizontalMove != (int)a.controller.figure.facing) {
				exitState.SetCurrent();
				return;
			}
			
			//上るか速度0にして掴んでる状態
			if(!a.featureReceivers.receiverHand.EnteredFeature(feature)) {
				exitState.SetCurrent();
				return;
			}
			
			//上るやつ見つけた
			Feature upFeature = FigureActionUtil.TrouchesClimbUpFeature(a);
			if(upFeature != null) {
				// The new feature must be written to the shared parent property, because
				// WallClimbUp reads it in OnActive.
				this.feature = upFeature;
				this.GetSibling<WallClimbUp>(true).SetCurrent();
				return;
			}

			
			//縦移動あれば上る
			if(a.figure.verticalMove > 0) {
				SetState(State.Climb);
			//それ以外はこの場所で掴んでる
			} else {
				SetState(State.Idle);
			}
		}
		
		void SetState(State state) {
			if(state == playerState) {
				return;
			}
			playerState = state;
			StartStateAnim(state);
		}
		
		void StartStateAnim(State state) {
			jobLinear.Clear();
			switch(state) {
			case State.Climb:
				jobLinear.Add( MakeJobFigureAnim("Cling", true) );
				break;
			case State.Idle:
				jobLinear.Add( MakeJobFigureAnim("ClingIdle", false) );
				break;
			default:
				Log.Error("不明な状態 state:{0}", state);
				break;
			}
			
			// The callback replays the same animation, so it loops until SetState picks another
			// state and clears the queue.
			jobLinear.endCallback = ()=>{ StartStateAnim(state); };
			jobLinear.Start();
		}
		void OnSlipTimer(int serial) {
			this.GetSibling<WallClimbSlip>(true).SetCurrent();
		}
		
		float CalcSlipWaitTimer() {
			float maxTime, midTime, minTime, minTechnic;
			DefActionSetting.GetSlipInterval(out maxTime, out midTime, out minTime, out minTechnic);
			// The slip delay is derived from climbUpTechnic by LerpRange, using the four interval
			// values from DefActionSetting.
			return ActionUtil.LerpRange(a.actionParamInfo.climbUpTechnic, maxTime, midTime, minTime, minTechnic);
		}

		JobFigureAnim MakeJobFigureAnim(string state, bool usespeed) {
			JobFigureAnim job = new JobFigureAnim(a.figure, state);
			job.stopInsteadOfSkip = true;
			if(usespeed) {
				job.animSpeedUpdateType = JobFigureAnim.AnimSpeedUpdateType.ClimbUpAnimationSpeed;
			}
			return job;
		}
		
		//--------------------------------------------------
		/// <summary>
		/// 呼吸方法: 壁のぼり
		/// </summary>
		public override FigureActionStateType GetFigureActionStateType() {
			return FigureActionStateType.ClimbUp;
		}

		//==================================================
		enum State {
			None,
			Climb,
			Idle,
		}

		State playerState;
		LogicWaitTimer waitTimer;
		
		JobLinear jobLinear;
	}

}
