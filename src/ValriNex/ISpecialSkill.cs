namespace ValriNex {
	/// <summary>
	/// 特殊スキル. Ready hooks the skill to its fighter, Start begins it and End unhooks it.
	/// </summary>
	public interface ISpecialSkill {
		void Ready(FighterInfo fighter, SkillInfo skill);
		void Start();
		void End();
	}
}
