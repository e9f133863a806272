namespace ValriNex {
	/// <summary>
	/// Why the result came
	/// </summary>
	public enum ResultReason {
		Clear,
		Dead,
		TimeOut,
		Retreat,
	}
}
