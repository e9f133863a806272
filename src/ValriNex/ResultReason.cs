namespace ValriNex {
	/// <summary>
	/// リザルト理由
	/// </summary>
	public enum ResultReason {
		Clear,
		Dead,
		TimeOut,
		Retreat,
	}
}
