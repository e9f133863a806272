namespace ValriNex {
	/// <summary>
	/// The button pressed on the gacha result screen
	/// </summary>
	public enum GachaResultButtonType {
		End,
		Retry,
	}
}
