/*
 * Groups the water states and manages what lasts for the whole stay in water. It signals entry and
 * exit to the controller and runs WaterFloatingFigure, which sets drag and gravity. On entry it
 * picks bottom walking when grounded or unable to swim, otherwise the surface state. While
 * transitionCheck is true, each physics step leaves for the ground attitude once the figure is out
 * of water, or for the wall attitude when it can attach; jump and death turn the flag off. The
 * attack, jump, damage and death accessors return the matching children.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex.Human {
	/// <summary>
	/// 水中姿勢
	/// </summary>
	public class WaterAttitude : Attitude {
		
		public WaterAttitude(ParamAccessor a) : base(a) {

			waterFloatingFigure = new WaterFloatingFigure(a);


			WaterMoveSurface move = new WaterMoveSurface(a);
			WaterMoveBottom moveBottom = new WaterMoveBottom(a);
			WaterJump jump = new WaterJump(a);
			WaterDead dead = new WaterDead(a);
			GeneralDamage damage = new GeneralDamage(a);
			WaterToSurface toSurface = new WaterToSurface(a);

			AttackState attack_state = MakeAttackState(moveBottom);
			
			// After damage the figure returns to surface movement if alive, or goes to WaterDead
			// on a normal death.
			damage.aliveState = move;
			damage.normalDeadState = dead;

			AddChildNode(attack_state);
			AddChildNode(move);
			AddChildNode(moveBottom);
			AddChildNode(jump);
			AddChildNode(dead);
			AddChildNode(damage);
			AddChildNode(toSurface);
		}

		//--------------------------------------------------
		public WaterFloatingFigure waterFloatingFigure {
			get;
			private set;
		}
		//--------------------------------------------------
		/// <summary>
		/// アクティブ開始
		/// </summary>
		public override void OnActive(StateTransitionInfo info) {
			a.controller.InvokeEnterWater(true);
			a.controller.currentAttitude = this;
			
			transitionCheck = true;
			// The floater must start before a child activates, because WaterMoveBottom.OnActive
			// calls SetSinking, which asserts that it has started. Start also asserts it was not
			// running, so it has to be paired with End in OnDeactive.
			waterFloatingFigure.Start();
			
			if(a.figure.grounded || !a.actionParamInfo.swim) {
				this.GetChild<WaterMoveBottom>(true).SetCurrent();
			} else {
				this.GetChild<WaterMoveSurface>(true).SetCurrent();
			}
		}
		//--------------------------------------------------
		/// <summary>
		/// アクティブ終了
		/// </summary>
		public override void OnDeactive(StateTransitionInfo info) {
			a.controller.InvokeEnterWater(false);
			a.controller.currentAttitude = null;
			waterFloatingFigure.End();
		}
		//--------------------------------------------------
		public override void FixedUpdate() {
			
			//陸にあがる
			if(transitionCheck) {
				if(!FigureActionUtil.InWater(a)) {
					this.GetSibling<GroundAttitude>(true).SetCurrent();
					return;
				}
				
				// SetCurrentIfEnable activates the wall state itself and returns true when it
				// does, so nothing else runs this step.
				if(this.GetSibling<WallAttitude>(true).SetCurrentIfEnable()) {
					return;
				}
			}
		}
		//--------------------------------------------------
		public override AttackState attackState {
			get {
				return this.GetChild<AttackState>(true);
			}
		}
		//--------------------------------------------------
		public override JumpState jumpState {
			get {
				return this.GetChild<WaterJump>(true);
			}
		}
		//--------------------------------------------------
		public override DamageState damageState {
			get {
				return this.GetChild<GeneralDamage>(true);
			}
		}
		//--------------------------------------------------
		public override DeadState deadState {
			get {
				return this.GetChild<WaterDead>(true);
			}
		}
		//--------------------------------------------------
		public override bool IsHitEdge(StageEdge edge) {
			switch(edge.edgeAttribute.edgeType) {
			case EdgeType.Ground:
				return true;
			case EdgeType.ClingUp:
			case EdgeType.ClingDown:
				//ジャンプ中に限って登れるように
				return Prirerex.StateNodeUtil.IsActive(jumpState);
			default:
				return false;
			}
		}
		//--------------------------------------------------
		public override AttitudeType GetAttitudeType() {
			return AttitudeType.Water;
		}

		AttackState mAttackState;
	}

}
