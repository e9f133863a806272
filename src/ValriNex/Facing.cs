namespace ValriNex
{
	/// <summary>
	/// Left or right; the value is the sign of the x direction.
	/// </summary>
	public enum Facing
	{
		L = -1,
		R = 1,
	}
}
