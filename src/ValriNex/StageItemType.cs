namespace ValriNex
{
	/// <summary>
	/// The kind of a stage item, read through StageItem.stageItemType.
	/// </summary>
	public enum StageItemType
	{
		None,
		FighterFigure,
		EnemyFigure,
		Bullet,
		Magic,
		Skull,
		SkullTower,
		Rock,
		CrashItemUI,
		ExtendTimeItem,
		GoalGate,
		PrayerCapsule,
	}
}
