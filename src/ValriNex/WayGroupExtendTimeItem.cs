/*
 * Single-point item group holding an extend time; it becomes legal once its one point is set.
 */
namespace ValriNex
{
	using UnityEngine;
	using System;

	/// <summary>
	/// 時間延長アイテム
	/// </summary>
	[ExecuteInEditMode]
	public class WayGroupExtendTimeItem : WayGroup
	{
		/// <summary>
		/// 延長する時間
		/// </summary>
		[Range(0.1f, 100f)]
		public float extendTime = 10f;

		public override void Awake()
		{
			base.Awake();
			Prirerex.Util.ListResize(stageWayPoints, 1);
			InvokePropertyChanged();
		}

		protected override bool OnPropertyChanged()
		{
			if (stageWayPoints.Count < 1 ||
				stageWayPoints[0] == null
			   )
			{
				return false;
			}
			// Negative values are clamped to 0, so -3 becomes 0; the Range attribute only limits
			// inspector input.
			extendTime	= Mathf.Max(0f, extendTime);
			return true;
		}

		public StageWayPoint stageWayPoint
		{
			get
			{
				return stageWayPoints[0];
			}
		}

		public override WayGroupType GetWayGroupType()
		{
			return	WayGroupType.ExtendTimeItem;
		}

		protected override bool OnUpdateEdgeAttribute()
		{
			return	true;
		}
	}
}
