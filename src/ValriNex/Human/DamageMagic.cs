/*
 * Magic damage plays no motion: its job sequence holds no jobs, and the end callback alone moves
 * to aliveState or normalDeadState according to isAlive. OnDeactive clears the sequence.
 */
using UnityEngine;

namespace ValriNex.Human
{
	// ダメージ状態（直立上で魔法に当たった状態）-------------------------------------------
	public class DamageMagic : DamageState
	{
		private Prirerex.JobLinear jobLinear;
		public DamageMagic(ParamAccessor param)
			:base(param)
		{
			
		}
		public override void OnActive(Prirerex.StateTransitionInfo info)
		{
			jobLinear = new Prirerex.JobLinear();
			jobLinear.endCallback = () => 
			{
				if (damageActionInfo.isAlive)
				{
					aliveState.SetCurrent(null);
				}
				else
				{
					normalDeadState.SetCurrent(null);
				}
			};
			jobLinear.Start();
		}
		public override void OnDeactive(Prirerex.StateTransitionInfo info)
		{
			jobLinear.Clear();
		}
	}
}
