/*
 * Base for human action states: each keeps the parameter accessor passed in at construction,
 * reports its action state type, and can override an empty per-physics-step hook.
 */
using UnityEngine;


using Prirerex;

namespace ValriNex.Human {
	public abstract class ActionState : StateNode {
		public	ParamAccessor	a;
		//------------------------------------------------------------------------------------
		public abstract FigureActionStateType	GetFigureActionStateType();
		//------------------------------------------------------------------------------------
		public ActionState( ParamAccessor _a ) {
			a = _a;
		}
		//------------------------------------------------------------------------------------
		public virtual void	FixedUpdate(){
		}
	}
}
