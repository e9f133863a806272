/*
 * Describes a point at ratio theta between two way points; position is recomputed from both
 * current positions on every read through WayUtil.ThetaPosition.
 */
namespace ValriNex
{
	using UnityEngine;

	public class PositionOnWayPointPair : WayPointPosition
	{
		private WayPoint p1;
		private WayPoint p2;
		private float    theta;

		public PositionOnWayPointPair(WayPoint _p1, WayPoint _p2, float _theta)
		{
			this.theta = _theta;
			this.p1    = _p1;
			this.p2    = _p2;
		}

		public Vector2 position
		{
			get
			{
				return WayUtil.ThetaPosition(this.p1.position, this.p2.position, this.theta);
			}
		}
	}

}
