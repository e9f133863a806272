/*
 * Defines directed graph edges between two WayPoint objects and the attribute record each edge
 * carries. An Edge reads its endpoints' positions on every access, so moving a WayPoint changes
 * the edge's vector, length and cost without rebuilding the edge. EdgeAttribute holds the edge's
 * movement type, which defaults to Ground, and the WayGroup it is registered to. CalcCost weighs
 * the current length by the per-type cost that an EdgePassInfo reports.
 */
namespace ValriNex
{
	using UnityEngine;
	using Prirerex;

	/// <summary>
	/// エッジのパス移動に必要なデータ
	/// </summary>
	public class EdgeAttribute
	{
		/// <summary>
		/// Public, so it can also be written directly, which skips the once-only check in
		/// RegistGroup.
		/// </summary>
		public WayGroup mGroup;

		public EdgeAttribute()
		{
			edgeType = EdgeType.Ground;
		}

		/// <summary>
		/// Edge地形タイプ(移動手段)
		/// </summary>
		public EdgeType edgeType
		{
			get;
			set;
		}

		/// <summary>
		/// 所属しているグループ
		/// </summary>
		public WayGroup group
		{
			get
			{
				return this.mGroup;
			}
		}

		/// <summary>
		/// WayGroupのサブクラスに変換して返す
		/// </summary>
		public T GetGroup<T>() where T : WayGroup
		{
			// The as cast yields null rather than throwing when the group is null or of another
			// type, and the assert reports that case.
			T group = this.group as T;
			Log.Assert(group != null, "T:{0}型にキャストできません", typeof(T));
			return group;
		}

		/// <summary>
		/// グループに登録する
		/// </summary>
		public void RegistGroup(WayGroup g)
		{
			Log.Assert(g != null);
			// A group may be registered only once; a second call trips this assert.
			Log.Assert(this.mGroup == null);
			this.mGroup = g;
		}

		public override string ToString()
		{
			return string.Format("[edgeType:{0}]", this.edgeType.ToString());
		}
	}

	/// <summary>
	/// エッジ(ステージ共通)
	/// </summary>
	public class Edge
	{
		public Edge(WayPoint _w1, WayPoint _w2, EdgeAttribute _attr)
		{
			Log.Assert(_w1 != null);
			Log.Assert(_w2 != null);
			Log.Assert(_attr != null);

			this.w1            = _w1;
			this.w2            = _w2;
			this.edgeAttribute = _attr;
		}

		/// <summary>
		/// 開始地点
		/// </summary>
		public WayPoint w1
		{
			get;
			private set;
		}

		/// <summary>
		/// 終了地点
		/// </summary>
		public WayPoint w2
		{
			get;
			private set;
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
				return this.w1.position;
			}
		}

		public Vector2 p2
		{
			get
			{
				return this.w2.position;
			}
		}

		public Vector2 ThetaPosition(float theta)
		{
			return WayUtil.ThetaPosition(this.p1, this.p2, theta);
		}

		public Vector2 size
		{
			get
			{
				return this.p2 - this.p1;
			}
		}

		/// <summary>
		/// passInfoの情報から、コストを計算する
		/// </summary>
		public float CalcCost(EdgePassInfo pass)
		{
			// Cost scales with length: a type cost of 2 on an edge 5 units long gives 10.
			return pass.GetPassCost(this.edgeAttribute.edgeType) * this.magnitude;
		}

		/// <summary>
		/// 距離(magnitude)
		/// </summary>
		public float magnitude
		{
			get
			{
				return (p2 - p1).magnitude;
			}
		}
	}
}
