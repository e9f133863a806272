namespace ValriNex {
	/// <summary>
	/// 祈り人救出の表示モード
	/// </summary>
	public enum PrayerRescueMode {
		Normal,
		Prayer0,
		Prayer1,
		Prayer5,
	}
}
