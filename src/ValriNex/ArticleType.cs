namespace ValriNex {
	/// <summary>
	/// Kinds of article
	/// </summary>
	public enum ArticleType {
		Uru,
		EventCamera,
		TutorialMessage,
		Rescue,
	}
}
