namespace ValriNex
{
	/// <summary>
	/// The size of a goal gate.
	/// </summary>
	public enum GoalGateType
	{
		Small,
		Big,
	}
}
