/*
 * Gives one fighter a single revival. When the logic layer is about to finish that fighter's
 * death, an active skill adds revival HP and turns itself off.
 */
using Prirerex;
using System;

namespace ValriNex
{
	/// <summary> 蘇生スキル </summary>
	public class SpecialSkillRevival : ISpecialSkill
	{
		private FighterInfo fighterInfo;
		private SkillInfo skillInfo;

		#region interface

		public void Ready(FighterInfo fighter, SkillInfo skill)
		{
			Log.Assert(skill.enableRevivalHP);

			fighterInfo = fighter;
			skillInfo = skill;

			Logic.logicEvent.onPreFighterDeadEnd += OnPreFighterDeadEnd;
		}

		public void Start()
		{
		}

		public void End()
		{
			Logic.logicEvent.onPreFighterDeadEnd -= OnPreFighterDeadEnd;

			fighterInfo = null;
			skillInfo = null;
		}

		#endregion

		#region local

		private void OnPreFighterDeadEnd(FighterInfo fighter)
		{
			if (!skillInfo.isActive)
				return;

			if (fighter != fighterInfo)
				return;

			if (!Logic.status.gameStatusIsGame)
				return;

			// Deactivating first makes the revival one-shot; HP is capped, e.g. 0 + 30 with a max
			// of 100 gives 30.
			skillInfo.isActive = false;
			fighterInfo.hp = Math.Min(fighterInfo.maxHP, fighterInfo.hp + skillInfo.effectiveRevivalHP);

			Logic.logicEvent.InvokeSkillFighterRevival(fighterInfo, skillInfo);
		}

		#endregion
	}
}
