namespace ValriNex
{
	/// <summary>
	/// The z layer of a stage item, nearest the camera first (see ItemZPosition).
	/// </summary>
	public enum ItemZType
	{
		Effect,
		UruTouchCircle,
		Uru,
		Beam,
		Magic,
		Fighter,
		EnemyHead,
		Enemy,
		Skull,
		PrayerCapsule,
		ExtendTimeItem,
		Rock,
		CrashItem,
		GoalGate,
	}
}
