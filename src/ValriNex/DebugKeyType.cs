namespace ValriNex {
	/// <summary>
	/// デバッグキーの表示タイプ
	/// </summary>
	public enum DebugKeyType {
		None,
		ShowOption,
		ShowAll,
	}
}
