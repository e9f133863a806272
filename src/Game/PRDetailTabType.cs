namespace Game
{
	/// <summary>
	/// The tabs of the prayer detail view; None shows no tab.
	/// </summary>
	public enum PRDetailTabType
	{
		None,
		Episode,
		Profile,
		Voice,
		Introduce,
	}
}
