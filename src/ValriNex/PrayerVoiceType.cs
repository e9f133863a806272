namespace ValriNex {
	/// <summary>
	/// Kinds of prayer voice
	/// </summary>
	public enum PrayerVoiceType {
		None,
		Start,
		Run,
		Stop,
		EncountEnemy,
		EncountBoss,
		BreakEnemy,
		GetItem,
		HPZero,
		QuestClear,
		QuestFailure,
		Select,
	}
}
