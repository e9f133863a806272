/*
 * Represents a position on a stage edge as the edge plus a theta value along it. The world
 * position is worked out on demand by interpolating between the edge's two way points, so it
 * follows them if they move. The copy constructor makes a separate pin that points at the same
 * edge object.
 */
using UnityEngine;

namespace ValriNex
{
	public class WayPin 
	{
		//-------------------

		// 現在のエッジ
		public StageEdge edge { get; set; }

		// 現在のエッジ上での theta 位置
		public float theta { get; set; }

		//-------------------

        public WayPin(StageEdge _edge, float _theta)
        {
            edge = _edge;
            theta = _theta;
        }

		//-------------------
		// ピンのコピー
		
		public WayPin(WayPin pin)
		{
			edge = pin.edge;
			theta = pin.theta;
		}
		
		//-------------------

		public bool IsMatchEdge(StageEdge edge)
		{
			// The parameter hides the edge property: edge.sw1 is the given edge and w1 is this
			// pin's own edge; the endpoints must match in order, so a reversed edge does not
			// match.
			return edge.sw1 == w1 && edge.sw2 == w2;
		}

		//-------------------

        public bool invalidEdge { get { return edge.invalidEdge; } }

		//-------------------

		public StageWayPoint w1 { get { return edge.sw1; } }
		public StageWayPoint w2 { get { return edge.sw2; } }
		public EdgeAttribute edgeAttribute { get { return edge.edgeAttribute; } }

		//-------------------

		// 世界位置
		public Vector2 position { get { return WayUtil.ThetaPosition(w1.position, w2.position, theta); } }

		//-------------------
        
        public override string ToString()
        {
            // The edge is shown by its hash code rather than its contents.
            return string.Format("[w1:{0} w2:{1} theta:{2} position:{3} edge:{4}]", w1, w2, theta, position, edge.GetHashCode());
        }
    }
}
