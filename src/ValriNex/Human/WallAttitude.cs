/*
 * Groups the wall states (cling, climb up, slip) under one attitude and holds the wall feature
 * they act on. SetCurrentIfEnable is the entry point: it stores the pushed feature in
 * pushesFeature before activating a child. OnActive asserts that the feature is set, so activating
 * the attitude any other way trips the assert. Damage and death are delegated to the sibling
 * ground attitude, and both climbing children exit to it.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex.Human {
	/// <summary>
	/// 壁状態
	/// </summary>
	public class WallAttitude : Attitude {
		
		public WallAttitude(ParamAccessor param) : base(param) {
			WallClimb climbState = new WallClimb(param);
			WallClimbUp climbUpState = new WallClimbUp(param);
			WallClimbSlip slipState = new WallClimbSlip(param);
			
			AddChildNode(climbState);
			AddChildNode(climbUpState);
			AddChildNode(slipState);
		}

		/// <summary>
		/// この姿勢になってみてOKなら状態帰過
		/// </summary>
		public bool SetCurrentIfEnable() {
			// Only an airborne figure with climbUpEnable can attach. Clinging is tried before
			// climbing up, so a cling feature wins when both are present.
			if(a.figure.grounded) {
				return false;
			}
			
			if(!a.actionParamInfo.climbUpEnable) {
				return false;
			}
			
			//壁へくっつく
			Feature feature;
			feature = FigureActionUtil.PushesWallClingFeature(a);
			if(feature != null) {
				pushesFeature = feature;
				this.GetChild<WallClimb>(true).SetCurrent();
				return true;
			}
			//上る
			feature = FigureActionUtil.PushesClimbUpFeature(a);
			if(feature != null) {
				pushesFeature = feature;
				this.GetChild<WallClimbUp>(true).SetCurrent();
				return true;
			}
			

			//無し
			return false;
		}
		//--------------------------------------------------
		/// <summary>
		/// アクティブ開始
		/// </summary>
		public override void OnActive(StateTransitionInfo info) {
			Log.Assert(pushesFeature != null, "pushesFeatureがnull");
			//
			a.controller.currentAttitude = this;

			GroundAttitude groundAttude = this.GetSibling<GroundAttitude>(true);
			// The exit targets are set again on every activation. WallClimbSlip needs none,
			// because it always returns to WallClimb.
			this.GetChild<WallClimb>(true).exitState = groundAttude;
			this.GetChild<WallClimbUp>(true).exitState = groundAttude;
		}
		//--------------------------------------------------
		/// <summary>
		/// アクティブ終了
		/// </summary>
		public override void OnDeactive(StateTransitionInfo info) {
			// Clearing the feature on exit means the next entry has to go through
			// SetCurrentIfEnable again.
			a.controller.currentAttitude = null;
			//
			pushesFeature = null;
		}

		//--------------------------------------------------
		//--------------------------------------------------
		//--------------------------------------------------
		public Feature pushesFeature {
			get;
			set;
		}
		//--------------------------------------------------
		public override DamageState damageState {
			get {
				return this.GetSibling<GroundAttitude>(true).damageState;
			}
		}
		//--------------------------------------------------
		public override DeadState deadState {
			get {
				return this.GetSibling<GroundAttitude>(true).deadState;
			}
		}



		//--------------------------------------------------
		public override bool IsHitEdge(StageEdge edge) {
			// In this attitude only cling edges collide; ground and every other edge type return
			// false.
			switch(edge.edgeAttribute.edgeType) {
			case EdgeType.ClingDown:
				return true;
			case EdgeType.ClingUp:
				return true;
			default:
				return false;
			}
		}
		//--------------------------------------------------
		public override AttitudeType GetAttitudeType() {
			return AttitudeType.Wall;
		}
	}

}
