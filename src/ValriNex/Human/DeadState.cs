/*
 * State that reports Dead, which is the type FighterRevival requires before it revives a figure.
 */
using UnityEngine;

namespace ValriNex.Human
{
	// 死亡状態---------------------------------------------------------------------
	public class DeadState : ActionState
	{
		public DeadState(ParamAccessor param)
			:base(param)
		{
			
		}
		public override FigureActionStateType GetFigureActionStateType()
		{
			return FigureActionStateType.Dead;
		}
	}
}
