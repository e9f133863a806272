namespace ValriNex {
	/// <summary>
	/// How a prayer rescue is shown
	/// </summary>
	public enum PrayerRescueMode {
		Normal,
		Prayer0,
		Prayer1,
		Prayer5,
	}
}
