namespace ValriNex {
	/// <summary>
	/// ガチャ結果の後の行き先. End is the other name of Normal: go on to the next task.
	/// </summary>
	public enum GachaNextState {
		Normal,
		End = Normal,
		Wait,
		Retry,
	}
}
