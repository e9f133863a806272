namespace ValriNex
{
	/// <summary>
	/// The kind of a crash item (table column crash_item_type).
	/// </summary>
	public enum CrashItemType
	{
	}
}
