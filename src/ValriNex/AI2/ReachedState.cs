namespace ValriNex.AI2
{
	/// <summary>
	/// The result of one step of an AI move toward its target.
	/// </summary>
	public enum ReachedState
	{
		Continue,
		Success,
		Abort,
	}
}
