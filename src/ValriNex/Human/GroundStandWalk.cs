/*
 * Drives a grounded figure's standing and walking on each physics step. FixedUpdate either hands
 * over to a sibling state (brake, chant, kneel, fall) or picks a sub-pose, then applies horizontal
 * movement. The current sub-pose is kept in playerState, and each Set method returns early when
 * its pose is already current, so an animation restarts only when the pose changes. Every pose
 * change clears jobLinear, queues a new animation job and stores the time of the change in
 * playerStateChangeTime. The standing idle uses that time to decide when it may play a relaxed
 * animation.
 */
using UnityEngine;
using System;
using Prirerex;

namespace ValriNex.Human {
	/// <summary>
	/// 陸上歩行
	/// </summary>
	public class GroundStandWalk : ActionState {
		public GroundStandWalk(ParamAccessor param) : base(param) {
			// The job queue is created once and reused; every pose change clears it before adding
			// new jobs.
			jobLinear = new JobLinear();
		}
		
		//--------------------------------------------------
		/// <summary>
		/// アクティブ開始
		/// </summary>
		public override void OnActive(StateTransitionInfo info) {
			// Jump and attack are enabled for as long as this state is active; OnDeactive resets
			// them through ResetEnableFlg.
			a.controller.jumpEnable = true;
			a.controller.attackEnable = true;
			// Resetting to None makes sure whichever Set method runs first does not take its early
			// return, so an animation always starts.
			playerState = State.None;
			playerStateChangeTime = Logic.logicTime.time;
		}
		//--------------------------------------------------
		/// <summary>
		/// アクティブ終了
		/// </summary>
		public override void OnDeactive(StateTransitionInfo info) {
			jobLinear.Clear();
			//
			a.actionParamInfo.ResetWork();
			//
			a.controller.ResetEnableFlg();
		}

	
		//--------------------------------------------------
		/// <summary>
		/// 変化チェック
		/// </summary>
		public override void FixedUpdate() {
			// The branch order is the priority: brake, then attack watch, chant, kneel, stop and
			// finally walk. Losing ground switches to the fall state without moving.
			if(a.figure.grounded) {
				float vx = a.figureRigidbody2D.velocity.x;
				
				//ブレーキ
				if(IsBrake()) {
					//ブレーキ状態に入る
					this.GetSibling<GroundBrake>(true).SetCurrent();
					return;
				}
				//構えしてる
				else if(a.controller.attackWatch) {
					// Unlike the neighbouring branches, attack watch stays in this state and falls
					// through to Move below.
					SetAttackWatch();
				}
				//魔法中
				else if(a.controller.chantMagic) {
					this.GetSibling<GroundChantMagic>(true).SetCurrent();
					return;
				}
				//屈みしてる
				else if(a.controller.kneeling) {
					this.GetSibling<GroundKneeling>(true).SetCurrent();
					return;
				}
				//停止
				else if(a.figure.horizontalMove == 0 && Mathf.Abs(vx) < 0.5f) {
					if(a.controller.attackReady) {
						SetAttackReady();
					} else {
						SetStand();
					}
				}
				//移動
				else {
					//前見てない場合の歩き==後ろ向き歩き
					if(a.figure.isFixedFacing) {
						//静止状態から移動状態に移るかどうか
						float th = 0.5f;
						// With facing locked, rev true selects forward walking. The threshold
						// depends on the current pose, which gives hysteresis. Facing R, a forward
						// walk stays forward while vx > -0.5, but a backward walk needs vx > 0.5
						// to switch, so vx = 0 keeps either pose. From any other pose rev stays
						// false, so movement starts as a backward walk.
						bool rev = false;
						if(a.figure.facing == Facing.L && playerState == State.Walk) {
							rev = vx < th;
						} else if(a.figure.facing == Facing.L && playerState == State.WalkBackward) {
							rev = vx < -th;
						} else if(a.figure.facing == Facing.R && playerState == State.Walk) {
							rev = -th < vx;
						} else if(a.figure.facing == Facing.R && playerState == State.WalkBackward) {
							rev = th < vx;
						}
						//
						if(rev) {
							SetWalk();
						} else {
							SetBackward();
						}
					}
					//前向ける
					else {
						// Facing is turned toward the input only when the figure is not already
						// walking, and this happens before the walk animation starts.
						SetFacingIfNotWalk();
						SetWalk();
					}
				}
				
			} else {
				this.GetSibling<GroundFall>(true).SetCurrent();
				return;
			}
			//移動計算
			Move();
		}
		void Move() {
			// Horizontal movement is applied only on the ground and when the figure is neither
			// watching nor chanting; otherwise the work parameters are reset.
			if(a.figure.grounded && !a.figure.attackWatch && !a.figure.chantMagic) {
				//
				FigureActionUtil.MoveHorizontal(a);
			} else {
				a.actionParamInfo.ResetWork();
			}
		}
		void SetStand() {
			if(playerState == State.Stand) {
				return;
			}
			playerState = State.Stand;
			playerStateChangeTime = Logic.logicTime.time;
			SetStandJob();
		}
		/// <summary>
		/// Picks an idle animation and sets itself as endCallback, so a new idle is chosen each
		/// time one ends until another pose clears the queue.
		/// </summary>
		void SetStandJob() {
			jobLinear.Clear();
			// The first roll gives Stand at 60% and StandCloseEye at 40%. A second roll replaces
			// it with StandRelax at 20%, but only after more than 4.5 s in Stand. For example, 5 s
			// after standing began, relax has a 0.2 chance on each pick.
			float c = UnityEngine.Random.value;
			string anim = null;
			if(c < 0.6f) {
				anim = "Stand";
			} else {
				anim = "StandCloseEye";
			}
			//ゆるーくしてる
			c = UnityEngine.Random.value;
			if(c < 0.2f && Logic.logicTime.time - playerStateChangeTime > 4.5f) {
				anim = "StandRelax";
			}
			
			jobLinear.Add( new JobFigureAnim(a.figure, anim) );
			jobLinear.endCallback = SetStandJob;
			jobLinear.Start();
		}
		void SetFacingIfNotWalk() {
			if(playerState != State.Walk) {
				a.figure.SetFacing( ActionUtil.IntToFacing(a.figure.horizontalMove, a.figure.facing) );
			}
		}
		void SetWalk() {
			if(playerState == State.Walk) {
				return;
			}
			playerState = State.Walk;
			playerStateChangeTime = Logic.logicTime.time;


			
			jobLinear.Clear();
			jobLinear.Add( MakeJobFigureAnim("Walk") );
			jobLinear.Start();
		}
		
		void SetBackward() {
			if(playerState == State.WalkBackward) {
				return;
			}
			playerState = State.WalkBackward;
			playerStateChangeTime = Logic.logicTime.time;

			
			jobLinear.Clear();
			jobLinear.Add( MakeJobFigureAnim("BackWalk") );
			jobLinear.Start();
		}
		
		
		//
		void SetAttackReady() {
			if(playerState == State.AttackReady) {
				return;
			}
			playerState = State.AttackReady;
			playerStateChangeTime = Logic.logicTime.time;

			jobLinear.Clear();
			jobLinear.Add( MakeJobFigureAnim("AttackReady") );
			jobLinear.Start();
		}
		
		void SetAttackWatch() {
			if(playerState == State.AttackWatch) {
				return;
			}
			playerState = State.AttackWatch;
			playerStateChangeTime = Logic.logicTime.time;

			jobLinear.Clear();
			jobLinear.Add( MakeJobFigureAnim("Watch") );
			jobLinear.Start();
		}
		
		
		//--------------------------------------------------
		JobFigureAnim MakeJobFigureAnim(string statename) {
			return new JobFigureAnim(a.figure, statename) {
				animSpeedUpdateType = JobFigureAnim.AnimSpeedUpdateType.RunAnimationSpeed
			};
		}
		//--------------------------------------------------
		/// <summary>
		/// 呼吸方法: 地上
		/// </summary>
		public override FigureActionStateType GetFigureActionStateType() {
			return FigureActionStateType.Ground;
		}
		
		
		//--------------------------------------------------
		// ブレーキ

		bool IsBrake() {
			//動いてない
			if(Mathf.Abs(a.figureRigidbody2D.velocity.x) < a.actionParamInfo.maxSpeed * 0.95f) {
				// All three conditions must hold for a brake: speed at least 95% of maxSpeed,
				// nonzero input, and input pointing against the velocity. For example, maxSpeed 4
				// needs |vx| >= 3.8. Both directions are converted with L as the fallback.
				return false;
			}
			//スティックに入力がない
			if(a.figure.horizontalMove == 0) {
				return false;
			}
			//向きが同じ
			if( ActionUtil.IntToFacing(a.figure.horizontalMove, Facing.L) == ActionUtil.FloatToFacing(a.figureRigidbody2D.velocity.x, Facing.L) ) {
				return false;
			}
			//静止しつつある
			return true;
		}
		
		
		
		public enum State {
			None,
			Stand,//立ち
			Walk,//歩き
			WalkBackward,
			AttackReady,//攻撃準備(立ち)
			AttackWatch,//見てる(立ち)
		}
		/// <summary>
		/// Current sub-pose; None only between OnActive and the first FixedUpdate.
		/// </summary>
		State playerState;
		/// <summary>
		/// Logic time of the last pose change; SetStandJob reads it for the relax rule.
		/// </summary>
		float playerStateChangeTime;
		
		JobLinear jobLinear;
	}

}
