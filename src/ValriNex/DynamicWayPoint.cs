/*
 * Implements IWayPoint for points created at run time between pins. The constructor gives each
 * point an empty edge list, group list, next-point list and reference-point list. Each instance is
 * named D followed by a counter shared by all instances, so names run D1, D2 and so on in creation
 * order. The add and remove methods leave these lists untouched and GetEdge returns null for any
 * argument. The lists therefore change only through the list objects that the properties hand out.
 */
namespace ValriNex
{
	using System.Collections.Generic;
	using UnityEngine;

	/// <summary>
	/// Pin同士の間にLink追加を行う際に使用するWayPoint
	/// </summary>
	public class DynamicWayPoint : IWayPoint
	{
		public DynamicWayPoint()
		{
			this.mName = string.Format("D{0}", DynamicWayPoint.nameIndex);
			DynamicWayPoint.nameIndex++;

			this.mEdgeList        = new EdgeList();

            this.mGroupList      = new List<WayGroup>();
            this.mNextPoints     = new List<IWayPoint>();
            this.mReferencePoints = new List<IWayPoint>();
		}

		/// <summary>
		/// Static, so numbering continues across all instances and is not reset here.
		/// </summary>
		private static int nameIndex = 1;

		/*
		 * private
		 */

        private List<WayGroup> mGroupList;
        private List<IWayPoint> mNextPoints;
        private List<IWayPoint> mReferencePoints;
        private string         mName;
        private EdgeList mEdgeList;

		public void AddNextPoint(IWayPoint w)
		{
		}

		public void RemoveNextPoint(IWayPoint w)
		{
		}

		public void AddReferencePoint(IWayPoint w)
		{
		}

		public void RemoveReferencePoint(IWayPoint w)
		{
		}

		public WayPointEdge GetEdge(IWayPoint w, bool force = true)
		{
			return null;
		}

		/*
		 * property
		 */

		/// <summary>
		/// 次のwayPoint
		/// </summary>
		public List<IWayPoint> nextPoints
		{
			get
			{
				return this.mNextPoints;
			}
		}

		/// <summary>
		/// 1つ前と判定するwayPoint
		/// </summary>
		public List<IWayPoint> referencePoints
		{
			get
			{
				return this.mReferencePoints;
			}
		}

		/// <summary>
		/// 座標
		/// </summary>
		public Vector2 position
		{
			get;
			set;
		}

		/// <summary>
		/// 所属するグループ
		/// </summary>
		public List<WayGroup> groupList
		{
			get
			{
				return this.mGroupList;
			}
		}

		/// <summary>
		/// DynamicWayPoint名
		/// </summary>
		public string name
		{
			get
			{
				return this.mName;
			}
		}

		/// <summary>
		/// End地点を除いた通り道のエッジリスト
		/// </summary>
		public EdgeList edgeList
		{
			get
			{
				return this.mEdgeList;
			}
		}

		public override string ToString()
		{
			return string.Format("[name:{0} position:{1} links:{2} prev:{3}]", this.name, this.position,
				this.nextPoints.Count,
				this.referencePoints.Count);
		}
	}
}
