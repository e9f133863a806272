namespace ValriNex {
	/// <summary>
	/// Where to go after the gacha result. End is the other name of Normal: go on to the next task.
	/// </summary>
	public enum GachaNextState {
		Normal,
		End = Normal,
		Wait,
		Retry,
	}
}
