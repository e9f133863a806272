namespace ValriNex {
	/// <summary>
	/// A prayer's rarity. The value is the star count, one to five.
	/// </summary>
	public enum PrayerRarity {
		S1 = 1,
		S2 = 2,
		S3 = 3,
		S4 = 4,
		S5 = 5,
	}
}
