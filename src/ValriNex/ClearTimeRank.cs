namespace ValriNex {
	/// <summary>
	/// Clear time rank. Long is the most time left.
	/// </summary>
	public enum ClearTimeRank {
		Long,
		Medium,
		Short,
	}
}
