namespace ValriNex
{
	/// <summary>
	/// An element; the value is the server's attribute number. NULL is the same as None.
	/// </summary>
	public enum MatterType
	{
		Invalid = -1,
		None = 0,
		Sky = 1,
		Wind = 2,
		Fire = 3,
		Water = 4,
		NULL = None,
	}
}
