/*
 * Wraps the node chain produced by a route search. On first request it derives the list of way
 * points, the list of traversed edges and the summed edge length from that chain, and caches each
 * one. A null chain means the search failed: the derived lists come back empty and the distance is
 * 0. Clear drops the caches so the next access rebuilds them from nodePath, which Clear itself
 * leaves in place.
 */
namespace ValriNex
{
	using System.Collections.Generic;
	using Node = AStarAlgorithm2.Node;

	/// <summary>
	/// A*Algorithmのルートサーチ結果
	/// </summary>
	public class AStarResult2
	{
		public AStarResult2()
		{
			this.nodePath = null;
			this.Clear();
		}

		public AStarResult2(LinkedList<Node> path)
		{
			this.nodePath = path;
			this.Clear();
		}

		/*
		 * private
		 */
		
		private WayPointList mPointList;
		private EdgeList     mEdgeList;
		private float        mEdgeTotalDistance;

		public void Clear()
		{
			this.mPointList         = null;
			this.mEdgeList          = null;
			// Infinite marks a distance not yet computed; totalDistance tests for this marker
			// before it trusts the cached value.
			this.mEdgeTotalDistance = WayUtil.Infinite;
		}
		
		/*
		 * property
		 */
		
		/// <summary>
		/// ルートサーチ結果
		/// </summary>
		public LinkedList<Node> nodePath
		{
			get;
			private set;
		}

		/// <summary>
		/// 計算成功したか
		/// </summary>
		public bool calcSuccess
		{
			get
			{
				return (this.nodePath != null);
			}
		}

		/// <summary>
		/// ルートのwayPointリスト
		/// </summary>
		public WayPointList wayPointList
		{
			get
			{
				if(this.mPointList != null)
				{
					return this.mPointList;
				}

				this.mPointList = new WayPointList();
				if(this.nodePath != null)
				{
					foreach(Node node in this.nodePath)
					{
						this.mPointList.Add(node.wayPoint);
					}
				}

				return this.mPointList;
			}
		}

		/// <summary>
		/// ルートのedgeリスト
		/// </summary>
		public EdgeList edgeList
		{
			get
			{
				if(this.mEdgeList != null)
				{
					return this.mEdgeList;
				}

				this.mEdgeList = new EdgeList();
				if(this.nodePath != null)
				{
					foreach(Node node in this.nodePath)
					{
						// Nodes without a previous edge are skipped, so the list holds only edges
						// actually traversed and is never longer than the node chain.
						if(node.prevEdge != null)
						{
							this.mEdgeList.Add(node.prevEdge);
						}
					}
				}

				return this.mEdgeList;
			}
		}

		/// <summary>
		/// edge距離合計
		/// </summary>
		public float totalDistance
		{
			get
			{
				if(!WayUtil.IsInfinite(this.mEdgeTotalDistance))
				{
					return this.mEdgeTotalDistance;
				}

				if(this.nodePath != null)
				{
					this.mEdgeTotalDistance = this.edgeList.totalDistance;
				}
				else
				{
					this.mEdgeTotalDistance = 0.0f;
				}

				return this.mEdgeTotalDistance;
			}
		}

		public override string ToString()
		{
			string res = string.Empty;
			bool first = false;

			if(this.nodePath == null)
			{
				return "[none]";
			}

			foreach(Node node in this.nodePath)
			{
				// first becomes true after the first element, so a comma is inserted before every
				// later way point.
				if(first)
				{
					res += ",";
				}
				res += node.wayPoint.ToString();
				first = true;
			}
			return "[" + res + "]";
		}
	}
}
