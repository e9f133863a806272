namespace ValriNex
{
	/// <summary>
	/// How a value is interpolated over levels (table column).
	/// </summary>
	public enum LevelInterpolationType
	{
	}
}
