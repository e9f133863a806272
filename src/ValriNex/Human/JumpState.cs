/*
 * Base state for jumps: it holds the launch velocity set by whoever starts the jump and reports
 * Air as its action state type.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex.Human {
	/// <summary>
	/// ジャンプ状態
	/// </summary>
	public class JumpState : ActionState {
		//--------------------------------------------------
		public JumpState(ParamAccessor param) : base(param) {
		}
	
		//--------------------------------------------------
		public Vector2 jumpVelocity {
			get;
			set;
		}
	
		//--------------------------------------------------
		public override FigureActionStateType GetFigureActionStateType() {
			return FigureActionStateType.Air;
		}
	}
}
