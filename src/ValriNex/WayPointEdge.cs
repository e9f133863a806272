/*
 * Defines a directed edge between two IWayPoint endpoints, with a changeable attribute and an
 * invalid flag that can only be turned on. The endpoint positions are read live each time, so all
 * results follow moved points. Theta is measured from p1 (0) to p2 (1). Projection, segment
 * crossing and circle tests report it this way. The static helpers do the math, and the instance
 * methods pass in this edge's endpoints.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex
{
    public class WayPointEdge
    {
		public WayPointEdge(IWayPoint _w1, IWayPoint _w2, EdgeAttribute _attr)
		{
			Log.Assert(_w1 != null);
			Log.Assert(_w2 != null);
			Log.Assert(_attr != null);

			w1 = _w1;
			w2 = _w2;
			edgeAttribute = _attr;

			invalidEdge = false;
		}

		//-------------------------------

		// 無効なエッジにする
		public void SetInvalidEdge()
		{
			// Nothing in this class clears the flag again.
			invalidEdge = true;
		}

		public bool invalidEdge { get; private set; }

		//-------------------------------

		// エッジ情報
		public IWayPoint  w1 { get; private set; }
		public IWayPoint  w2 { get; private set; }

		//-------------------------------

		// エッジと一致するか

		public bool SameEdge(WayPointEdge edge)
		{
			if (edge == null)
				return false;

			// IWayPoint is an interface, so == compares references, and the direction must match.
			return w1 == edge.w1 && w2 == edge.w2;
		}

		//-------------------------------

		// エッジの属性。この値は動的に変化するかもしれない
		public EdgeAttribute edgeAttribute { get; set; }
		
		//-------------------------------

		// 始点
		public Vector2 p1 { get { return w1.position; } }
		
		// 終点
		public Vector2 p2  { get { return w2.position; } }
		
		//-------------------------------

		// theta 位置
		public Vector2 ThetaPosition (float theta) { return WayUtil.ThetaPosition(p1, p2, theta); }

		//-------------------------------

		// 任意の位置から最も近い座標。エッジ中点からの theta で返す

		public float NearestTheta(Vector2 p)
		{
			// The result is the projection (p - p1)·v / |v|², clamped to 0..1: p1 (0,0), p2 (4,0),
			// p (1,3) gives v2 16, v1 -4, theta 0.25; a near-zero-length edge returns 0.
			Vector2 v = p2 - p1;

			float v2 = v.x * v.x + v.y * v.y;
			float v1 = v.x * (p1.x - p.x) + v.y * (p1.y - p.y);

			if (v2 < 0.0001)
				return 0;
			else
				return Util.Clamp(-v1 / v2, 0, 1);
		}

		//-------------------------------

		// 任意の位置から最も近い座標。エッジ上の位置を返す

		public Vector2 NearestPosition(Vector2 p)
		{
			return ThetaPosition(NearestTheta(p));
		}

		//-------------------------------

		// 全長

		public float distance { get { return (p2 - p1).magnitude; } }

		//-------------------------------

		// 指定エッジと交差するかどうか

		public bool IntersectSegment(Vector2 p3, Vector2 p4)
		{
			float ui;
			return IntersectSegmentAndSegment (p1, p2, p3, p4, out ui);
		}
		
		public bool IntersectSegment(Vector2 p3, Vector2 p4, out float theta)
		{
			return IntersectSegmentAndSegment (p1, p2, p3, p4, out theta);
		}

		//-------------------------------

		// 指定範囲の円と交差するかどうか

		public bool IntersectCircle (Vector2 center, float radius)
		{
			float theta;
			return IntersectSegmentAndCircle (p1, p2, center, radius, out theta);
		}
		
		public bool IntersectCircle (Vector2 center, float radius, out float theta)
		{
			return IntersectSegmentAndCircle (p1, p2, center, radius, out theta);
		}
		
		//-------------------------------

		// 出力

		public override string ToString()
		{
			return string.Format ("[w1:{0} w2:{1} type:{2}]", w1, w2, edgeAttribute.edgeType);
		}

		//-------------------------------
		// 汎用じゃないけど2D線分交差判定

		public static bool IntersectSegmentAndSegment (Vector2 p1, Vector2 p2, Vector2 p3, Vector2 p4, out float theta)
		{
			// d is the cross product of the two directions; for parallel segments it is 0, so ui
			// and wi become infinite or NaN and the range test fails, returning false.
			float d1 = (p4.y - p3.y) * (p4.x - p1.x) - (p4.x - p3.x) * (p4.y - p1.y);
			float d2 = (p2.x - p1.x) * (p4.y - p1.y) - (p2.y - p1.y) * (p4.x - p1.x);
			float d = (p2.x - p1.x) * (p4.y - p3.y) - (p2.y - p1.y) * (p4.x - p3.x);
			
			float ui = d1 / d;
			float wi = d2 / d;
			
			// theta is written even when there is no crossing, so callers should only use it after
			// a true result.
			theta = ui;


			const float EPS = 0.0001f;
			// EPS widens 0..1 slightly so segments that meet at an endpoint still count; p1 (0,0),
			// p2 (2,0), p3 (1,-1), p4 (1,1) gives ui = wi = 2/4 = 0.5.
			if (ui >= -EPS && ui <= (1.0f + EPS) && wi >= -EPS && wi <= (1.0f + EPS))
				return true;
			
			return false;
		}

		//-------------------------------
		// 2D線分orレイ(始点から)と円交差判定

		public static bool IntersectSegmentAndCircle(Vector2 p1, Vector2 p2, Vector2 center, float radius, out float theta)
		{
			float radius2 = radius * radius;
			
			Vector2 vseg = p2 - p1;
			
			float v2 = vseg.x * vseg.x + vseg.y * vseg.y;
			// A near-zero-length segment is treated as a point: hit when p1 is inside the circle,
			// with theta 0.
			if (v2 <= 0.0001f) {
				theta = 0;
				return (center - p1).sqrMagnitude <= radius2;
			}
			
			float v1 = vseg.x * (p1.x - center.x) + vseg.y * (p1.y - center.y);
			
			// t is left unclamped for nearp so the distance test uses the infinite line; only the
			// reported theta is clamped.
			float t = -v1 / v2;
			
			Vector2 nearp = p1 + vseg * t;
			
			theta = Util.Clamp(t, 0, 1);
			
			if ((center - nearp).sqrMagnitude <= radius2) {
				// Opposite-signed dot products mean the centre projects between p1 and p2: p1
				// (0,0), p2 (4,0), centre (2,1), radius 1.5 gives 8 * -8 ≤ 0, a hit with theta
				// 0.5.
				if (Vector2.Dot(center - p1, vseg) * Vector2.Dot(center - p2, vseg) <= 0)
					return true;
				
				// If the projection lies outside the segment, only an endpoint inside the circle
				// counts as a hit.
				if ((center - p1).sqrMagnitude <= radius2)
					return true;
				
				if ((center - p2).sqrMagnitude <= radius2)
					return true;
			}
			
			return false;
		}
	}
}
