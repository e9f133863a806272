/*
 * Single-point group. Awake sizes the list to one slot and rebuilds, and the group is legal only
 * when that point is set and crashItemID is not empty.
 */
namespace ValriNex
{
	using UnityEngine;
	using System;

	/// <summary>
	/// 落ちてくる爆弾
	/// </summary>
	[ExecuteInEditMode]
	public class WayGroupCrashItem : WayGroup
	{
		public ArticleEventCamera articleEventCamera;

		public string crashItemID = string.Empty;

		public override void Awake()
		{
			base.Awake();
			Prirerex.Util.ListResize(stageWayPoints, 1);
			InvokePropertyChanged();
		}


		protected override bool OnPropertyChanged()
		{
			if (stageWayPoints.Count < 1 ||
				stageWayPoints[0] == null ||
				string.IsNullOrEmpty(crashItemID)
			   )
			{
				return false;
			}

			return true;
		}

		public StageWayPoint stageWayPoint
		{
			get
			{
				return stageWayPoints[0];
			}
		}

		public void EventCameraEnabled(bool flg)
		{
			if (articleEventCamera != null){
				// Does nothing when no camera is assigned.
				articleEventCamera.articleFeature.SetEnable(flg);
			}
			
		}

		public override WayGroupType GetWayGroupType()
		{
			return	WayGroupType.SkullTower;
		}

		protected override bool OnUpdateEdgeAttribute()
		{
			return	true;

		}
	}
}
