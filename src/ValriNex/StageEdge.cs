/*
 * Models a directed stage edge from sw1 to sw2, with its attribute and an invalid flag that can be
 * set but never cleared. Positions are read from the endpoints on each access. It can project a
 * point onto the segment, and it offers static segment–segment and segment–circle tests. The
 * instance overloads pass the edge's endpoints as the first segment and can return theta, a ratio
 * from 0 to 1 along the edge that ThetaPosition accepts.
 */
namespace ValriNex
{
	using UnityEngine;
	using Prirerex;

	/// <summary>
	/// ステージのエッジ
	/// </summary>
	public class StageEdge
	{
		public StageEdge(StageWayPoint _w1, StageWayPoint _w2, EdgeAttribute _attr)
		{
			Prirerex.Log.Assert(_w1 != null);
			Prirerex.Log.Assert(_w2 != null);
			Prirerex.Log.Assert(_attr != null);

			this.sw1           = _w1;
			this.sw2           = _w2;
			this.edgeAttribute = _attr;

			this.invalidEdge = false;
		}

		/// <summary>
		/// 無効なエッジとして扱う
		/// </summary>
		public void SetInvalidEdge()
		{
			this.invalidEdge = true;
		}

		/// <summary>
		/// 無効なエッジかどうか
		/// </summary>
		public bool invalidEdge
		{
			get;
			private set;
		}

		/// <summary>
		/// 開始地点
		/// </summary>
		public StageWayPoint sw1
		{
			get;
			private set;
		}

		/// <summary>
		/// 終了地点
		/// </summary>
		public StageWayPoint sw2
		{
			get;
			private set;
		}

		public bool SameEdge(StageEdge edge)
		{
			if(edge == null)
			{
				return false;
			}

			// Compares endpoints by reference and by direction, so the reverse edge does not count
			// as the same edge.
			return this.sw1 == edge.sw1 && this.sw2 == edge.sw2;
		}

		public EdgeAttribute edgeAttribute
		{
			get;
			set;
		}

		public Vector2 p1
		{
			get
			{
				return this.sw1.position;
			}
		}

		public Vector2 p2
		{
			get
			{
				return this.sw2.position;
			}
		}

		public Vector2 ThetaPosition(float theta)
		{
			return WayUtil.ThetaPosition(this.p1, this.p2, theta);
		}

		public float NearestTheta(Vector2 p)
		{
			// 線分が一点に収束している場合
			Vector2 d = this.p2 - this.p1;
			float d2 = d.x * d.x + d.y * d.y;
			// d3 is the negated dot product of (p - p1) with d, so -d3/d2 is the projection ratio.
			// Example: p1 (0,0), p2 (10,0), p (4,3) give d2 100, d3 -40 and ratio 0.4, which is
			// then clamped to 0..1.
			float d3 = d.x * (this.p1.x - p.x) + d.y * (this.p1.y - p.y);
			// A segment of near-zero length returns 0, the start point, which also avoids dividing
			// by almost zero.
			if(d2 < 0.0001f)
			{
				return 0.0f;
			}

			return Util.Clamp(-d3 / d2, 0.0f, 1.0f);
		}

		public Vector2 NearestPosition(Vector2 p)
		{
			float theta = this.NearestTheta(p);
			return this.ThetaPosition(theta);
		}

		/// <summary>
		/// 距離のみ
		/// </summary>
		public float distance
		{
			get
			{
				return (p2 - p1).magnitude;
			}
		}

		/// <summary>
		/// セグメントに交差しているかどうか
		/// </summary>
		public bool IntersectSegment(Vector2 p3, Vector2 p4)
		{
			float theta;
			return IntersectSegmentAndSegment(this.p1, this.p2, p3, p4, out theta);
		}

		/// <summary>
		/// セグメントに交差しているかどうか
		/// </summary>
		public bool IntersectSegment(Vector2 p3, Vector2 p4, out float theta)
		{
			return IntersectSegmentAndSegment(this.p1, this.p2, p3, p4, out theta);
		}

		/// <summary>
		/// 円に交差しているかどうか
		/// </summary>
		public bool IntersectCircle(Vector2 center, float radius)
		{
			float theta;
			return IntersectSegmentAndCircle(p1, p2, center, radius, out theta);
		}

		/// <summary>
		/// 円に交差しているかどうか
		/// <param name="theta">交点の線分位置(0.0～1.0)</param>
		/// </summary>
		public bool IntersectCircle(Vector2 center, float radius, out float theta)
		{
			return IntersectSegmentAndCircle(this.p1, this.p2, center, radius, out theta);
		}

		public override string ToString()
		{
			return string.Format("[w1:{0} w2:{1} type:{2}]", this.sw1, this.sw2, edgeAttribute.edgeType);
		}

		/// <summary>
		/// 線分と線分の交点を計算
		/// </summary>
		/// <returns><c>true</c> 交点があった <c>false</c> <c>false</c>以外</returns>
		public static bool IntersectSegmentAndSegment(Vector2 p1, Vector2 p2, Vector2 p3, Vector2 p4 , out float theta)
		{
			float ua = ((p4.y - p3.y) * (p4.x - p1.x) - (p4.x - p3.x) * (p4.y - p1.y)) ;
			float ub = ((p2.x - p1.x) * (p4.y - p1.y) - (p2.y - p1.y) * (p4.x - p1.x)) ;
			float deno = ((p2.x - p1.x) * (p4.y - p3.y) - (p2.y - p1.y) * (p4.x - p3.x)) ;
			// Parallel or collinear segments make deno zero, which gives infinity or NaN. These
			// values fail the range test below, so the result is false. theta is set even when
			// there is no hit.
			theta  = ua / deno;
			// Example: p1 (0,0), p2 (2,0), p3 (1,-1), p4 (1,3) give ua 4 and deno 8, so theta is
			// 0.5 at (1,0); ub 6 gives uib 0.75.
			float uib = ub / deno;

			// 0~1の間に交点があるかどうか見る
			if(theta >= -0.0001f && theta <= 1.0001f &&
				uib >= -0.0001f && uib <= 1.0001f)
			{
				/* 交点あり */
				return true;
			}

			/* 交点なし */
			return false;
		}

		/// <summary>
		/// 線分と円の交点を計算
		/// </summary>
		/// <returns><c>true</c> 交点があった <c>false</c> <c>false</c>以外</returns>
		public static bool IntersectSegmentAndCircle(Vector2 p1, Vector2 p2, Vector2 center, float radius, out float theta)
		{
			// 円の半径の二乗値
			float radius2 = radius * radius;

			// 線分の直線式
			Vector2 d = p2 - p1;
			float d2 = d.x * d.x + d.y * d.y;
			if(d2 <= 0.0001f)
			{
				// 線分が一点に収束している場合
                theta = 0.0f;
				return (center - p1).sqrMagnitude <= radius2;
            }
			// t locates the foot of the perpendicular from center on the infinite line through p1
			// and p2.
			float d3 = d.x * (p1.x - center.x) + d.y * (p1.y - center.y);
			float t = - d3 / d2;

			// 線分の直線式上の、中心座標(円の中心)に最近接した座標
			Vector2 z = p1 + d * t;

            // 直線が円の中に入っているかどうか
			theta = Util.Clamp(t, 0.0f, 1.0f);
			// theta holds the clamped nearest point, not where the segment crosses the circle's
			// boundary. The tests below run only when the infinite line comes within the radius.
			if((center - z).sqrMagnitude <= radius2)
			{
				Vector2 n1 = center - p1;
				Vector2 n2 = center - p2;

				// A non-positive product means center projects between p1 and p2, so the nearest
				// point is on the segment and inside the circle. Example: p1 (0,0), p2 (10,0),
				// center (5,2), radius 3 give t 0.5, squared distance 4 ≤ 9 and dots 50 and -50,
				// so the result is true.
				if(Vector2.Dot(n1, d) * Vector2.Dot(n2, d) <= 0.0f)
				{
					// 円の中に線分が通っている
					return true;
				}

				// Otherwise the nearest point lies beyond an end, so only an endpoint inside the
				// circle counts as a hit.
				if(n1.sqrMagnitude <= radius2)
				{
					// ポイント1が円内部
					return true;
				}

				if(n2.sqrMagnitude <= radius2)
				{
					// ポイント2が円内部
					return true;
				}
			}

			// 交点なし
			return false;
		}
	}
}
