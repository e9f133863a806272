namespace ValriNex {
	/// <summary>
	/// Special skill. Start begins it and End unhooks it.
	/// </summary>
	public interface ISpecialSkill {
		void Start();
		void End();
	}
}
