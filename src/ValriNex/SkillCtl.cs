/*
 * Rebuilds the skills of every fighter at Ready and starts and ends them together. For each
 * fighter it collects skills from the prayers of all fighters. It then makes one normal and one
 * special skill applier per fighter, kept in matching order in two lists.
 */
using System.Collections.Generic;

namespace ValriNex
{
	/// <summary> スキル管理 </summary>
	public class SkillCtl : Ctl
	{
		private List<ApplyNormalSkill> applyNormalSkills;
		private List<ApplySpecialSkill> applySpecialSkills;

		public SkillCtl()
		{
			applyNormalSkills = new List<ApplyNormalSkill>();
			applySpecialSkills = new List<ApplySpecialSkill>();
		}

		public override void Ready()
		{
			applyNormalSkills.Clear();
			applySpecialSkills.Clear();

			//プレイヤーに適用するスキルをセット
			FighterInfo[] enumFighterInfo = Logic.status.fighters.fighterInfoList.ToArray();// そのまま参照するとWhileループが終わらない場合がある

			foreach (FighterInfo self in enumFighterInfo)
			{
				foreach (FighterInfo info in enumFighterInfo)
				{
					foreach (PrayerInfo prayerInfo in info.prayerInfoList)
					{
						// Prayers at maximum tiredness give no skill. A fighter receives its own
						// prayers' skills, and another fighter's only when they are marked
						// allFighter; e.g. with fighters A and B, B's allFighter skill is added to
						// both.
						if (!prayerInfo.tirednessMax)
						{
							if ((self == info) || prayerInfo.skillInfo.allFighter)
								self.AddApplySkillInfo(prayerInfo.skillInfo);
						}
					}
				}

				ApplyNormalSkill normalSkill = new ApplyNormalSkill();
				normalSkill.Ready(self);

				ApplySpecialSkill specialSkill = new ApplySpecialSkill();
				specialSkill.Ready(self);

				applyNormalSkills.Add(normalSkill);
				applySpecialSkills.Add(specialSkill);
			}
		}

		public override void Start()
		{
			applyNormalSkills.ForEach(_normal => { _normal.Start(); });
			applySpecialSkills.ForEach(_special => { _special.Start(); });
		}

		public override void End()
		{
			applyNormalSkills.ForEach(_normal => { _normal.End(); });
			applySpecialSkills.ForEach(_special => { _special.End(); });
			applyNormalSkills.Clear();
			applySpecialSkills.Clear();
		}
	}
}
