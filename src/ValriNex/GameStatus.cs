namespace ValriNex {
	/// <summary>
	/// State of the logic. None until Ready, then Game from Start until the result.
	/// </summary>
	public enum GameStatus {
		None,
		Ready,
		Game,
		Result,
	}
}
