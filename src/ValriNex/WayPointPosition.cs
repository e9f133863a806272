namespace ValriNex
{
	using UnityEngine;

	/// <summary>
	/// Where a WayPoint is; read live on every access.
	/// </summary>
	public interface WayPointPosition
	{
		Vector2 position { get; }
	}
}
