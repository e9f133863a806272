/*
 * Base class for attack states. It reports the Attack state type and carries the nextState and
 * attackActionInfo that subclasses read; both must be set before the state is activated.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex.Human
{
	public class AttackState : ActionState
	{
		public AttackState (ParamAccessor param)
			: base (param)
		{
		}

		public override FigureActionStateType GetFigureActionStateType ()
		{
			return FigureActionStateType.Attack;
		}

		public StateNode nextState {
			get;
			set;
		}

		public AttackActionInfo attackActionInfo {
			get;
			set;
		}
	}
}
