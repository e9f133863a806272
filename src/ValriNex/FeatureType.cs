namespace ValriNex
{
	/// <summary>
	/// The kind of a feature (a trigger area a figure's receivers can enter); Hang is the kind of FeatureHang.
	/// </summary>
	public enum FeatureType
	{
		Start,
		Goal,
		Jumpable,
		WallCling,
		WallClimbUp,
		WallSide,
		Water,
		ItemSpawn,
		ItemSpawnPosition,
		EnemyDead,
		Hang,
	}
}
