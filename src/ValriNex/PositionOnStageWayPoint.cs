/*
 * Adapts a StageWayPoint to WayPointPosition; position is read from the way point on each access,
 * so it follows the point if it moves.
 */
namespace ValriNex
{
	using UnityEngine;

	/// <summary>
	/// ステージ上に設置されているWayPoint
	/// </summary>
	public class PositionOnStageWayPoint : WayPointPosition
	{
		public PositionOnStageWayPoint(StageWayPoint w)
		{
			this.stageWayPoint = w;
		}

		/// <summary>
		/// WayPoint
		/// </summary>
		public StageWayPoint stageWayPoint
		{
			get;
			private set;
		}

		public Vector2 position
		{
			get
			{
				return this.stageWayPoint.position;
			}
		}
	}
}
