namespace ValriNex
{
	/// <summary>
	/// The kind of an edge of the way graph. The seven kinds have a pass cost each in
	/// EdgePassInfo; End is their count. Walk, Jump2ndAndAfter, SuspendStart and SuspendClimbDown
	/// are the names WayPoint reads for Ground, JumpExtend, Hang and HangDown.
	/// </summary>
	public enum EdgeType
	{
		Ground,
		ClingUp,
		ClingDown,
		Jump,
		JumpExtend,
		Hang,
		HangDown,
		End,

		Walk = Ground,
		Jump2ndAndAfter = JumpExtend,
		SuspendStart = Hang,
		SuspendClimbDown = HangDown,
	}
}
