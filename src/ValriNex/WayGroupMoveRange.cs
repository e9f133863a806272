namespace ValriNex
{
	using UnityEngine;
	using System;

	/// <summary>
	/// 移動範囲
	/// <description>
	/// パスのイメージ
	/// P0 <-> P1
	/// </description>
	/// </summary>
	[ExecuteInEditMode]
	public class WayGroupMoveRange : WayGroup
	{
		public override void Awake()
		{
			base.Awake();
			// Two slots, one for each end of the range.
			Prirerex.Util.ListResize(stageWayPoints, 2);
			InvokePropertyChanged();
		}
		/// <summary>
		/// パラメータが変更された
		/// 気を利かせて再構築する
		/// </summary>
		protected override bool OnPropertyChanged()
		{
			if (stageWayPoints.Count < 2
					|| stageWayPoints[0] == null
					|| stageWayPoints[1] == null
			   )
			{
				return false;
			}

			return	true;
		}
		/// <summary>
		/// ウエイグループのタイプを取得する
		/// </summary>
		public override WayGroupType GetWayGroupType()
		{
			return	WayGroupType.MoveRange;
		}
		/// <summary>
		/// グループによるエッジの属性を更新する
		/// </summary>
		protected override bool OnUpdateEdgeAttribute()
		{
			return	true;
		}

		/// <summary>
		/// 移動する範囲の端
		/// </summary>
		public StageWayPoint moveRange1
		{
			get
			{
				// WayPointAt asserts on the index, but not that the slot is non-null.
				return	WayPointAt(0);
			}
		}
		/// <summary>
		/// 移動する範囲の端
		/// </summary>
		public StageWayPoint moveRange2
		{
			get
			{
				return	WayPointAt(1);
			}
		}

		/// <summary>
		/// 指定の位置が移動範囲内か
		/// </summary>
		public bool InMoveRangePosition(Vector2 p)
		{
			// Only x is compared, and the ends can be in either order. Ends at 5 and 2 accept x
			// from 2 to 5, inclusive.
			float min	= Math.Min(moveRange1.position.x,	moveRange2.position.x);
			float max	= Math.Max(moveRange1.position.x,	moveRange2.position.x);
			return	(min <= p.x) && (p.x <= max);
		}

	}
}
