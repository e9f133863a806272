namespace ValriNex {
	/// <summary>
	/// Clear rank. S is the best and E the worst; None is no rank.
	/// </summary>
	public enum ClearRank {
		None,
		S,
		A,
		B,
		C,
		D,
		E,
	}
}
