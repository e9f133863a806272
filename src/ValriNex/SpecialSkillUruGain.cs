/*
 * When the skill is active, Ready raises the required special uru count for the skill's uru type
 * once; Start and End do nothing.
 */
using Prirerex;

namespace ValriNex
{
	/// <summary> ウルゲインスキル </summary>
	public class SpecialSkillUruGain : ISpecialSkill
	{
		#region interface

		/// <summary>
		/// 準備
		/// </summary>
		public void Ready(FighterInfo fighter, SkillInfo skill)
		{
			Log.Assert(skill.enableUruUp);

			if (!skill.isActive)
				return;

			Logic.status.urus.needSecialUruCount[skill.uruType] += skill.effectiveUruNum;
		}

		public void Start()
		{
		}

		public void End()
		{
		}

		#endregion
	}
}
