namespace ValriNex
{
	/// <summary>
	/// The kind of a way group (WayGroup.GetWayGroupType).
	/// </summary>
	public enum WayGroupType
	{
		Start,
		Goal,
		Wall,
		Jump,
		Hang,
		Water,
		EnemySpawn,
		EnemySpawn2,
		EnemyDead,
		SkullTower,
		ExtendTimeItem,
		MoveRange,
		RockSpawn,
	}
}
