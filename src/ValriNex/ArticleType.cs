namespace ValriNex {
	/// <summary>
	/// アーティクルの種類
	/// </summary>
	public enum ArticleType {
		Uru,
		EventCamera,
		TutorialMessage,
		Rescue,
	}
}
