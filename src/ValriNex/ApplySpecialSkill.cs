/*
 * Builds and drives the special skills of one fighter. Ready reads the fighter's applied skill
 * list and creates a skill object for each enabled flag, handing each object the fighter and the
 * skill. Start and End then pass the call on to every created skill, and End also empties the list
 * so the instance can be readied again.
 */
using System.Collections.Generic;
using Prirerex;

namespace ValriNex
{
	/// <summary>
	/// スペシャルスキルを適用する
	/// </summary>
	public class ApplySpecialSkill
	{
		private List<ISpecialSkill> specialSkills;
		private FighterInfo fighterInfo;

		/// <summary> 初期化 </summary>
		public ApplySpecialSkill()
		{
			specialSkills = new List<ISpecialSkill>();
		}

		/// <summary>
		/// 準備
		/// </summary>
		public void Ready(FighterInfo self)
		{
			fighterInfo = self;

			//特殊スキルを生成
			foreach (SkillInfo skill in fighterInfo.applySkillInfoList)
			{
				if (skill.enableUruUp)
				{
					SpecialSkillUruGain ss = new SpecialSkillUruGain();
					ss.Ready(fighterInfo, skill);
					specialSkills.Add(ss);
				}
				if (skill.enableRevivalHP)
				{
					SpecialSkillRevival ss = new SpecialSkillRevival();
					ss.Ready(fighterInfo, skill);
					specialSkills.Add(ss);
				}
				if (skill.enableCureHP)
				{
					SpecialSkillHP ss = new SpecialSkillHP();
					ss.Ready(fighterInfo, skill);
					specialSkills.Add(ss);
				}
			}
		}

		/// <summary>
		/// 開始
		/// </summary>
		public void Start()
		{
			specialSkills.ForEach(_skill => { _skill.Start(); });
		}

		/// <summary>
		/// 終了
		/// </summary>
		public void End()
		{
			specialSkills.ForEach(_skill => { _skill.End(); });
			specialSkills.Clear();
			fighterInfo = null;
		}
	}
}
