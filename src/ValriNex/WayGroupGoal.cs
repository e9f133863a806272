/*
 * Two-point goal group. Awake sizes the list to two, finds or creates a Goal feature on this
 * object and rebuilds; the rebuild anchors the feature's box to point 0 with fixed offsets.
 * endStagePoint returns point 1, or point 0 when point 1 is unset.
 */
namespace ValriNex
{
	using UnityEngine;
	using System;

	/// <summary>
	/// ゴール
	/// <description>
	/// パスのイメージ
	/// P0 -> P1
	///
	/// ウエイポイント
	/// P0		ゴールの衝突判定面
	/// P1		ゴールの位置
	/// </description>
	/// </summary>
	[ExecuteInEditMode]
	public class WayGroupGoal : WayGroup
	{
		/// <summary>
		/// 衝突判定オブジェクトの親
		/// フィーチャーコネクターも兼ねる
		/// </summary>
		public FeatureGoal					featureGoal
		{
			get;
			private set;
		}

		public GoalGateType					goalGateType;

		public override void Awake()
		{
			base.Awake();
			Prirerex.Util.ListResize(stageWayPoints, 2);
			featureGoal				= MakeFeatureIfNotExist<FeatureGoal>(FeatureType.Goal, gameObject);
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
			Transform	t		= stageWayPoints[0].transform;

			// 衝突判定
			featureGoal.objectAnchor.Reset();
			// Runs after Reset, so each rebuild starts from a cleared anchor and anchors all sides
			// to point 0 again.
			featureGoal.objectAnchor.SetAllAnchor(t);
			featureGoal.objectAnchor.SetOffset(-1, 5, 1, -1);

			return	true;
		}
		/// <summary>
		/// ウエイグループのタイプを取得する
		/// </summary>
		public override WayGroupType GetWayGroupType()
		{
			return	WayGroupType.Goal;
		}

		/// <summary>
		/// グループによるエッジの属性を更新する
		/// </summary>
		protected override bool OnUpdateEdgeAttribute()
		{
			return	true;
		}

		/// <summary>
		/// ゴールの位置
		/// </summary>
		public StageWayPoint goalStagePoint
		{
			get
			{
				return	stageWayPoints[0];
			}
		}

		public StageWayPoint endStagePoint
		{
			get
			{
				// A goal with only point 0 set still yields an end point.
				if (stageWayPoints[1] == null)
				{
					return	stageWayPoints[0];
				}
				return	stageWayPoints[1];
			}
		}
	}
}
