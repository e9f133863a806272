namespace ValriNex
{
	/// <summary>
	/// How a figure's AI drives it.
	/// </summary>
	public enum AIMode
	{
		Auto,
		Manual,
		NoMove,
		Yuba,
	}
}
