namespace ValriNex
{
	/// <summary>
	/// Where a figure is; the value indexes WayPoint's six flags.
	/// </summary>
	public enum FigureWhereType
	{
		None,
		Ground,
		Air,
		Hang,
		Wall,
		Water,
	}
}
