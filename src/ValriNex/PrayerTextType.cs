namespace ValriNex {
	/// <summary>
	/// 祈り人テキストの種類
	/// </summary>
	public enum PrayerTextType {
		Episode,
		CatchCopy,
	}
}
