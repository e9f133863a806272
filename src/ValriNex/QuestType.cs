namespace ValriNex {
	/// <summary>
	/// Kinds of quest
	/// </summary>
	public enum QuestType {
		None,
		Normal,
		Daily,
		Boss,
	}
}
