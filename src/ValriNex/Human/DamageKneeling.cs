/*
 * Chooses the next state at once: a surviving figure goes to aliveState, and a dead one goes to
 * kneelingDeadState when one is set, otherwise to normalDeadState.
 */
using UnityEngine;

namespace ValriNex.Human
{
	// ダメージ状態（膝をついた状態）-------------------------------------------
	public class DamageKneeling : DamageState
	{
		public DamageKneeling(ParamAccessor param)
			:base(param)
		{
			
		}
		public override void OnActive(Prirerex.StateTransitionInfo info)
		{
			if (damageActionInfo.isAlive)
			{
				aliveState.SetCurrent(null);
			}
			else if (kneelingDeadState != null)
			{
				kneelingDeadState.SetCurrent(null);
			}
			else
			{
				normalDeadState.SetCurrent(null);
			}
		}
	}
}
