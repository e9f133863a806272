namespace ValriNex {
	/// <summary>
	/// ロジックの状態. None until Ready, then Game from Start until the result.
	/// </summary>
	public enum GameStatus {
		None,
		Ready,
		Game,
		Result,
	}
}
