using UnityEngine;

namespace ValriNex
{
	/// <summary>
	/// スキル情報.
	/// </summary>
	public class SkillInfo
	{
		public SkillInfo()
		{
			name = string.Empty;
			description = string.Empty;
			isActive = true;
			prayerInfo = null;
		}

		public SkillInfo(SkillInfo src)
		{
			// The parent reference is shared, not copied.
			prayerInfo = src.prayerInfo;
			isActive = src.isActive;
			name = src.name;
			description = src.description;
			prayerAttack = src.prayerAttack;
			prayerDefense = src.prayerDefense;
			skillLevel = src.skillLevel;
			attack = src.attack;
			defense = src.defense;
			run = src.run;
			jump = src.jump;
			crash = src.crash;
			swim = src.swim;
			climb = src.climb;
			critical = src.critical;
			uruType = src.uruType;
			uruNum = src.uruNum;
			revivalHP = src.revivalHP;
			cureSeconds = src.cureSeconds;
			cureHP = src.cureHP;
			allFighter = src.allFighter;
			twice = src.twice;
		}
		
		/// <summary>
		/// 親となる祈り情報.
		/// </summary>
		public PrayerInfo prayerInfo{ get; set; }
		
		/// <summary>
		/// スキル有効状態かどうか.
		/// </summary>
		public bool isActive{ get; set; }
		
		/// <summary>
		/// スキル名.
		/// </summary>
		public string name{ get; set; }
		
		/// <summary>
		/// スキル説明.
		/// </summary>
		public string description{ get; set; }
		
		/// <summary>
		/// 祈り強力値.
		/// </summary>
		public int prayerAttack{ get; set; }

		/// <summary>
		/// 祈り防力値.
		/// </summary>
		public int prayerDefense{ get; set; }
		
		/// <summary>
		/// スキル強力レベル.
		/// </summary>
		public int skillLevel{ get; set; }
		
		/// <summary>
		/// 強力値.
		/// </summary>
		public int attack{ get; set; }
		
		/// <summary>
		/// 防力値.
		/// </summary>
		public int defense{ get; set; }
		
		/// <summary>
		/// 走力値.
		/// </summary>
		public int run{ get; set; }

		/// <summary>
		/// 飛力値.
		/// </summary>
		public int jump{ get; set; }
		
		/// <summary>
		/// 震力値.
		/// </summary>
		public int crash{ get; set; }
		
		/// <summary>
		/// 泳力値.
		/// </summary>
		public int swim{ get; set; }

		/// <summary>
		/// 登力値.
		/// </summary>
		public int climb{ get; set; }
		
		/// <summary>
		/// 運力値.
		/// </summary>
		public int critical{ get; set; }
		
		/// <summary>
		/// 生成するウルの種類.
		/// </summary>
		public MatterType uruType{ get; set; }

		/// <summary>
		/// 生成するウルの追加数.
		/// </summary>
		public int uruNum{ get; set; }

		/// <summary>
		/// ウル追加が有効かどうか.
		/// </summary>
		public bool enableUruUp
		{
			// Each enable flag needs both a positive amount and isActive.
			get { return (uruNum > 0 && isActive); }
		}

		/// <summary>
		/// 死亡時復活HP.
		/// </summary>
		public int revivalHP{ get; set; }

		/// <summary>
		/// 死亡時復活有効かどうか.
		/// </summary>
		public bool enableRevivalHP
		{
			get { return (revivalHP > 0 && isActive); }
		}
		
		/// <summary>
		/// HP回復間隔(秒).
		/// </summary>
		public int cureSeconds{ get; set; }

		/// <summary>
		/// HP回復量.
		/// </summary>
		public int cureHP{ get; set; }
		
		/// <summary>
		/// HP回復が有効かどうか.
		/// </summary>
		public bool enableCureHP
		{	
			get { return (cureHP > 0 && isActive); }
		}

		/// <summary>
		/// 絶対力(パラメータ倍増)が付いているかどうか.
		/// </summary>
		public bool twice { get; set; }

		/// <summary>
		/// 全フィルター攻防力上昇(絶対力)
		/// </summary>
		public bool allFighter { get; set; }

		/// <summary>
		/// 絶対力(AbsolutePowerFlag)が付いているとき、パラメータが倍増する
		/// </summary>
		public int effectiveAttack
		{
			// Applies whether or not the skill is active.
			get { return TwiceApplyValue(attack); }
		}

		/// <summary>
		/// 絶対力(AbsolutePowerFlag)が付いているとき、パラメータが倍増する
		/// </summary>
		public int effectiveDefense
		{
			get { return TwiceApplyValue(defense); }
		}

		/// <summary>
		/// 絶対力(AbsolutePowerFlag)が付いているとき、パラメータが倍増する
		/// </summary>
		public int effectiveRun
		{
			get { return TwiceApplyValue(run); }
		}

		/// <summary>
		/// 絶対力(AbsolutePowerFlag)が付いているとき、パラメータが倍増する
		/// </summary>
		public int effectiveJump
		{
			get { return TwiceApplyValue(jump); }
		}

		/// <summary>
		/// 絶対力(AbsolutePowerFlag)が付いているとき、パラメータが倍増する
		/// </summary>
		public int effectiveCrash
		{
			get { return TwiceApplyValue(crash); }
		}

		/// <summary>
		/// 絶対力(AbsolutePowerFlag)が付いているとき、パラメータが倍増する
		/// </summary>
		public int effectiveSwim
		{
			get { return TwiceApplyValue(swim); }
		}

		/// <summary>
		/// 絶対力(AbsolutePowerFlag)が付いているとき、パラメータが倍増する
		/// </summary>
		public int effectiveCritical
		{
			get { return TwiceApplyValue(critical); }
		}

		/// <summary>
		/// 絶対力(AbsolutePowerFlag)が付いているとき、パラメータが倍増する
		/// </summary>
		public int effectiveClimb
		{
			get { return TwiceApplyValue(climb); }
		}

		/// <summary>
		/// 絶対力(AbsolutePowerFlag)が付いているとき、パラメータが倍増する
		/// </summary>
		public int effectiveUruNum
		{
			get { return TwiceApplyValue(uruNum); }
		}

		/// <summary>
		/// 絶対力(AbsolutePowerFlag)が付いているとき、パラメータが倍増する
		/// </summary>
		public int effectiveRevivalHP
		{
			get { return TwiceApplyValue(revivalHP); }
		}

		/// <summary>
		/// 絶対力(AbsolutePowerFlag)が付いているとき、パラメータが倍増する
		/// </summary>
		public int effectiveCureHP
		{
			get { return TwiceApplyValue(cureHP); }
		}

		private int TwiceApplyValue(int n)
		{
			// When twice is set the value is multiplied by 1.2 and rounded up, so 7 becomes 8.4
			// and then 9. Otherwise it is returned unchanged.
			return (twice)? (int)Mathf.Ceil(n * 1.2f) : n;
		}
	}
}
