namespace ValriNex {
	/// <summary>
	/// 特殊スキル. Start begins it and End unhooks it.
	/// </summary>
	public interface ISpecialSkill {
		void Start();
		void End();
	}
}
