namespace ValriNex
{
	/// <summary>
	/// The kind of a flying ship of the gacha fleet.
	/// </summary>
	public enum ShipType
	{
		Normal,
		Flag,
	}
}
