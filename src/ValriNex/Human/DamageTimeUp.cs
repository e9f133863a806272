/*
 * Time-up damage plays no motion: the job sequence holds no jobs, and its end callback picks
 * aliveState or normalDeadState from isAlive. The sequence is recreated at each activation and
 * cleared on deactivation.
 */
using UnityEngine;

namespace ValriNex.Human
{
	// ダメージ状態（タイムアップ）-------------------------------------------
	public class DamageTimeUp : DamageState
	{
		public DamageTimeUp(ParamAccessor param)
			:base(param)
		{
			
		}
		Prirerex.JobLinear jobLinear;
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
