namespace ValriNex {
	/// <summary>
	/// How the debug keys are shown
	/// </summary>
	public enum DebugKeyType {
		None,
		ShowOption,
		ShowAll,
	}
}
