namespace ValriNex
{
	/// <summary>
	/// The attitude (ground, wall, water) a figure's action states belong to.
	/// </summary>
	public enum AttitudeType
	{
		Ground,
		Wall,
		Water,
	}
}
