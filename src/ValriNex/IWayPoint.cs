namespace ValriNex
{
	using UnityEngine;

	/// <summary>
	/// A point an edge (WayPointEdge) can run between.
	/// </summary>
	public interface IWayPoint
	{
		Vector2 position { get; }
	}
}
