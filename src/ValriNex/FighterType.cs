namespace ValriNex
{
	/// <summary>
	/// A fighter's weapon class (table column fighter_type).
	/// </summary>
	public enum FighterType
	{
		None,
		Sword,
		Hatchet,
		Spear,
		Bow,
		Hammer,
		Nail,
		Magic,
	}
}
