namespace ValriNex
{
	/// <summary>
	/// An item type number as the server sends it; LIMITED_EVENT is a local number for event items.
	/// </summary>
	public enum ItemType
	{
		FIGHTER = 1,
		PRAYER = 2,
		MEMORY_PIECE = 6,
		LIMITED_EVENT = 100,
	}
}
