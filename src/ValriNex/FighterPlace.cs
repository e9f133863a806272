namespace ValriNex
{
	/// <summary>
	/// A fighter's place in the party, front to back; the value is the slot index.
	/// </summary>
	public enum FighterPlace
	{
		None = -1,
		First = 0,
		Second = 1,
		Third = 2,
	}
}
