/*
 * Wraps a List of Edge and forwards adding, removing, indexing, counting and enumeration to it. It
 * adds lookups by endpoint and by edge type, plus a summed length. The copy constructor copies
 * only the list, so both wrappers share the same Edge objects. The edges property exposes the
 * inner list itself, so changes made through it show in this wrapper.
 */
namespace ValriNex
{
	using System.Collections.Generic;
	using System.Collections;

	/// <summary>
	/// エッジリスト
	/// </summary>
	public class EdgeList : IEnumerable<Edge>
	{
		public EdgeList()
		{
			this.edges = new List<Edge>();
		}

		public EdgeList(EdgeList other)
		{
			this.edges = new List<Edge>(other.edges);
		}

		IEnumerator<Edge> IEnumerable<Edge>.GetEnumerator()
		{
			return this.edges.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.edges.GetEnumerator();
		}

		public void Add(Edge edge)
		{
			this.edges.Add(edge);
		}

		public void Clear()
		{
			this.edges.Clear();
		}

        /// <summary>
        /// エッジリスト
        /// </summary>
        public List<Edge> edges
		{
			get;
			private set;
		}

		public void Remove(Edge edge)
		{
			this.edges.Remove(edge);
		}

		public void RemoveAt(int index)
		{
			this.edges.RemoveAt(index);
		}

		public int Count
		{
			get
			{
				return this.edges.Count;
			}
		}

		public Edge this[int index]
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

		/// <summary>
		/// Returns null rather than throwing when the list is empty.
		/// </summary>
		public Edge lastEdge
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
		/// wがエッジリスト内の開始地点になっているかどうか、なっている場合はそのエッジを返す
		/// </summary>
		public Edge FindStartPointEdge(WayPoint w)
		{
			// Returns the first edge in list order whose start is w.
			foreach(Edge edge in this.edges)
			{
				if(edge.w1 == w)
				{
					return edge;
				}
			}

			return null;
		}

		/// <summary>
		/// エッジリンク
		/// </summary>
		public Edge GetEdge(WayPoint w1, WayPoint w2, bool force = true)
		{
			Prirerex.Log.Assert(w1 != null, "w1がnull");
			Prirerex.Log.Assert(w2 != null, "w2がnull");

			// Edges are directed: a match needs w1 as start and w2 as end, so an edge stored as
			// (w2, w1) is not found.
			foreach(Edge edge in this.edges)
			{
				if(edge.w1 == w1 && edge.w2 == w2)
				{
					return edge;
				}
			}

			// force only controls logging; the result is null either way when nothing matches.
			if(force)
			{
				Prirerex.Log.Error("エッジが見つからない w1:{0} w2:{1}", w1, w2);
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
				foreach(Edge edge in this.edges)
				{
					distance += edge.magnitude;

					// Stops summing as soon as the running total reaches the infinite marker, and
					// returns that marker.
					if(WayUtil.IsInfinite(distance))
					{
						return WayUtil.Infinite;
					}
				}
				return distance;
			}
		}

		public bool ContainsEdgeType(EdgeType type)
		{
			foreach(Edge edge in this.edges)
			{
				if(edge.edgeAttribute.edgeType == type)
				{
					return true;
				}
			}

			return false;
		}

		public override string ToString()
		{
			string res = "\n";
			foreach(Edge edge in this.edges)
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
