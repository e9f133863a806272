/*
 * Adds the stat bonuses of a fighter's active skills onto its parameters, then applies those
 * parameters to the fighter. Ready does all the work, Start does nothing, and End drops the stored
 * fighter.
 */
using UnityEngine;


namespace ValriNex
{
	public class ApplyNormalSkill
	{
		private FighterInfo fighterInfo;

		public ApplyNormalSkill()
		{}

		/// <summary>
		/// 準備。通常発動祈りを適用する。
		/// </summary>
		///
		public void Ready(FighterInfo self)
		{
			fighterInfo = self;

			// 通常発動祈りの適用
			foreach(SkillInfo info in fighterInfo.applySkillInfoList)
			{
				if(info.isActive == false)
					continue;

				// 祈りのレベル、レアによる効果は、祈り使用者のみに効果あり
				if(fighterInfo.serial == info.prayerInfo.fighterInfoSerial)
				{
					// Only the prayer attack and defense depend on the owner match. The effective
					// values below are added for every active skill, whoever owns its prayer.
					fighterInfo.fighterParam.attack		+=info.prayerAttack;
					fighterInfo.fighterParam.defense	+=info.prayerDefense;
				}

				// Each value is added with +=, so calling Ready twice on the same fighter stacks
				// the bonuses again.
				fighterInfo.fighterParam.run		+= info.effectiveRun;
				fighterInfo.fighterParam.jump		+= info.effectiveJump;
				fighterInfo.fighterParam.crash		+= info.effectiveCrash;
				fighterInfo.fighterParam.swim		+= info.effectiveSwim;
				fighterInfo.fighterParam.climb		+= info.effectiveClimb;
				fighterInfo.fighterParam.critical	+= info.effectiveCritical;
				fighterInfo.fighterParam.attack		+= info.effectiveAttack;
				fighterInfo.fighterParam.defense	+= info.effectiveDefense;
			}

			// Runs once, after every skill has been summed.
			fighterInfo.fighterParam.ApplyFighter(fighterInfo);
		}

		/// <summary>
		/// 開始。
		/// </summary>
		///
		public void Start()
		{
		}

		/// <summary>
		/// 終了。
		/// </summary>
		///
		public void End()
		{
			fighterInfo = null;
		}
	}
}
