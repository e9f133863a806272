/*
 * Base for damage states: it holds the hit info and the three states a damage may end in, and it
 * reports Damage as its action type.
 */
using UnityEngine;
using Prirerex;
namespace ValriNex.Human
{
	// ダメージ状態---------------------------------------------------------------------
	public class DamageState : ActionState
	{
		public DamageState(ParamAccessor param)
			:base(param)
		{
			
		}
		/// <summary>
		/// Copies references, so both states share the same DamageActionInfo object.
		/// </summary>
		public void ParamCopyTo(DamageState to)
		{
			to.damageActionInfo       = this.damageActionInfo;
			to.aliveState             = this.aliveState;
			to.normalDeadState        = this.normalDeadState;
			to.kneelingDeadState      = this.kneelingDeadState;
		}
		public StateNode aliveState { get; set; }
		public StateNode normalDeadState { get; set; }
		public StateNode kneelingDeadState { get; set; }
		public DamageActionInfo damageActionInfo { get; set; }
		public override FigureActionStateType GetFigureActionStateType()
		{
			return FigureActionStateType.Damage;
		}
	}
}
