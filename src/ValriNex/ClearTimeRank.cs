namespace ValriNex {
	/// <summary>
	/// クリア時間ランク. Long is the most time left.
	/// </summary>
	public enum ClearTimeRank {
		Long,
		Medium,
		Short,
	}
}
