namespace ValriNex {
	/// <summary>
	/// 祈り人ボイスの種類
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
