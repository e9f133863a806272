/*
 * Wraps a List of StageEdge. EdgesDistanceRatioPosition and NextEdgePin treat that list as an
 * ordered path in which each edge follows the previous one. Besides forwarding list operations,
 * the class finds edges by directed endpoints and sums their lengths. It also maps a ratio of the
 * total length to a position, collects pins where edges meet a circle, and moves a pin onto the
 * next edge. The copy constructor copies only the list, so both wrappers share the same StageEdge
 * objects.
 */
namespace ValriNex
{
	using System.Collections.Generic;
	using System.Collections;
	using UnityEngine;
	using Prirerex;

	/// <summary>
	/// ステージのエッジリスト
	/// </summary>
	public class StageEdgeList : IEnumerable<StageEdge>
	{
        /// <summary>
        /// 空のリストを生成
        /// </summary>
        public StageEdgeList()
		{
			this.edges = new List<StageEdge>();
		}

        /// <summary>
        /// otherのリストをコピー
        /// </summary>
		public StageEdgeList(StageEdgeList other)
		{
			this.edges = new List<StageEdge>(other.edges);
		}

		IEnumerator<StageEdge> IEnumerable<StageEdge>.GetEnumerator()
		{
			return this.edges.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.edges.GetEnumerator();
		}

        /// <summary>
        /// リストに加える
        /// </summary>
		public void Add(StageEdge edge)
		{
			this.edges.Add(edge);
		}

        /// <summary>
        /// 清浄化する
        /// </summary>
		public void Clear()
		{
			this.edges.Clear();
		}

        /// <summary>
        /// エッジリスト
        /// </summary>
        public List<StageEdge> edges
		{
			get;
			private set;
		}
        
		public bool Exists(StageEdge se)
		{
			// Compares by reference, unlike StageEdge.SameEdge, which compares endpoints.
			return this.edges.Exists((_se) => { return _se == se; });
		}

        /// <summary>
        /// 指定のエッジをリストから消す
        /// </summary>
		public void Remove(StageEdge edge)
		{
			this.edges.Remove(edge);
		}

        /// <summary>
        /// リストのインデックスを指定して削除
        /// </summary>
		public void RemoveAt(int index)
		{
			this.edges.RemoveAt(index);
		}

        /// <summary>
        /// エッジ数を得る
        /// </summary>
		public int Count
		{
			get
			{
				return this.edges.Count;
			}
		}

        /// <summary>
        /// インデックスの値
        /// </summary>
		public StageEdge this[int index]
		{
			get
			{
				return this.edges[index];
			}

			set
			{
				this.edges[index] = value;
			}
		}

		public StageEdge lastEdge
		{
			get
			{
				if(this.edges.Count <= 0)
				{
					return null;
				}

				return this.edges[this.edges.Count - 1];
			}
		}

        /// <summary>
        /// エッジリンク
        /// </summary>
		public StageEdge GetEdge(StageWayPoint w1, StageWayPoint w2, bool force = true)
		{
			Log.Assert(w1 != null, "w1がnull");
			Log.Assert(w2 != null, "w2がnull");

			// Only an edge running from w1 to w2 matches, and the first one found is returned;
			// force only decides whether a miss is logged.
			foreach(StageEdge edge in this.edges)
			{
				if(edge.sw1 == w1 && edge.sw2 == w2)
				{
					return edge;
				}
			}

			if(force)
			{
				Log.Error("エッジが見つからない w1:{0} w2:{1}", w1, w2);
			}

			return null;
		}

		/// <summary>
		/// エッジ距離合計
		/// </summary>
		public float totalDistance
		{
			get
			{
				float distance = 0.0f;
				foreach(StageEdge edge in this.edges)
				{
					distance += edge.distance;

					// Returns the infinite marker once the running sum reaches it.
					if(WayUtil.IsInfinite(distance))
					{
						return WayUtil.Infinite;
					}
				}
				return distance;
			}
		}

		/// <summary>
		/// エッジの距離に対してtarget_ratio(0.0～1.0)の距離の時の座標を計算する(最後のエッジの座標も含めて計算)
		/// </summary>
		public Vector2 EdgesDistanceRatioPosition(float target_ratio)
		{
			Log.Assert(this.edges.Count > 0);

			// Ratios outside 0..1 are clamped first.
			float target_distance = this.totalDistance * Util.Clamp(target_ratio, 0.0f, 1.0f);
			float prev_distance = 0.0f;
			foreach(StageEdge edge in this.edges)
			{
				float edge_distance = edge.distance;
				float current_distance = prev_distance + edge_distance;
				// Walks the edges and accumulates length until the target falls inside one.
				// Example: lengths 3 and 5 with ratio 0.5 give target 4; the first edge ends at 3
				// and the second at 8, so theta is (4-3)/5 = 0.2 on the second edge. A ratio of 1
				// makes the target equal the total, which never passes this strict comparison, so
				// control falls through to the last edge's end point.
				if(target_distance < current_distance)
				{
					// target地点がどっち向きの線分にいるか計算する
					if(edge_distance >= 0.0001f)
					{
						// Only edges at least 0.0001 long are interpolated; a shorter edge returns
						// its start point instead.
						float dist2 = (target_distance - prev_distance);
						float theta = dist2 / edge_distance;
						return edge.ThetaPosition(theta);
					}

					// もし線分がほぼ0なら、edge1の座標を返す
					return edge.p1;
				}

				prev_distance = current_distance;
			}

            // ここに来る場合はtarget_ratioが1.0でtargetが最後でlastedge.sw2がpinの場合
            return this.edges[this.edges.Count - 1].p2;
		}

		/// <summary>
		/// 対象円(中心center、半径radius)と交点を持つエッジのエッジ座標
		/// </summary>
		public List<WayPin> GetIntersectCirclePins(Vector2 center, float radius)
		{
			float theta;
			List<WayPin> ls = new List<WayPin>();

			foreach(StageEdge edge in this.edges)
			{
				if(edge.IntersectCircle(center, radius, out theta))
				{
					// Adds one pin per intersecting edge, in list order; theta is the clamped
					// nearest-point ratio that IntersectCircle reports.
					ls.Add(new WayPin(edge, theta));
				}
			}

			return ls;
		}

        public StageWayPoint lastWayPoint
        {
            get
            {
                Log.Assert(this.edges.Count > 0, "edgesのサイズが0");
                // The path's final point is the end of its last edge.
                return this.edges[this.edges.Count - 1].sw2;
            }
        }

        /// <summary>
        /// 次になる地点のエッジまでのpinを計算
        /// theta==1の位置だと最後のエッジで target==goal-1(Stage)の場合、nullが返る
        /// </summary>
        public WayPin NextEdgePin(WayPin pin, float theta)
        {
            // Uses the first edge the pin matches; a pin on the last edge has no next edge and
            // gets null.
            int index = this.edges.FindIndex((_edge) => { return pin.IsMatchEdge(_edge); });
            Log.Assert(index >= 0, "edgesの中にpinに対応するエッジが無い");
            if(index == (this.edges.Count - 1))
            {
                return null;
            }

            // The new pin sits on the following edge at the given theta, not at the old pin's
            // ratio.
            return new WayPin(this.edges[index + 1], theta);
        }

		public override string ToString()
		{
			string res = "\n";
			foreach(StageEdge edge in this.edges)
			{
				if(res != string.Empty)
				{
					res += ",\n";
				}

				res += edge.ToString();
			}

			return "[" + res + "]";
		}
	}

}
