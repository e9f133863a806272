namespace ValriNex {
	/// <summary>
	/// ガチャ結果画面で押されたボタン
	/// </summary>
	public enum GachaResultButtonType {
		End,
		Retry,
	}
}
