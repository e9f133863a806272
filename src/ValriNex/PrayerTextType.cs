namespace ValriNex {
	/// <summary>
	/// Kinds of prayer text
	/// </summary>
	public enum PrayerTextType {
		Episode,
		CatchCopy,
	}
}
