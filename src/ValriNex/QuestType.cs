namespace ValriNex {
	/// <summary>
	/// クエストの種類
	/// </summary>
	public enum QuestType {
		None,
		Normal,
		Daily,
		Boss,
	}
}
