/*
 * Single-point group that keeps an EnemyDead feature under a FeatureParent child and anchors that
 * parent to the point. Awake sizes the list, finds or creates both objects and then rebuilds, so
 * featureParent exists before OnPropertyChanged uses it. The area properties read and write the
 * feature's local transform.
 */
namespace ValriNex
{
	using UnityEngine;
	using System;

	/// <summary>
	/// 敵死亡のトリガーフィーチャーを付けるパス
	/// <description>
	/// パスのイメージ
	/// sp
	/// ValriNexDeadTrigger
	///
	/// ValriNexDeadTrigger
	/// は必須ではない
	/// </description>
	/// </summary>
	[ExecuteInEditMode]
	public class WayGroupEnemyDead : WayGroup
	{
		public GameObject				featureParent;

		public FeatureEnemyDead			featureEnemyDead;

		public override void Awake()
		{
			base.Awake();
			Prirerex.Util.ListResize(stageWayPoints, 1);
			featureParent		= MakeGameObjectIfNotExist(gameObject, "FeatureParent");
			featureEnemyDead	= MakeFeatureIfNotExist<FeatureEnemyDead>(FeatureType.EnemyDead, featureParent);

			InvokePropertyChanged();
		}
		/// <summary>
		/// パラメータが変更された
		/// 気を利かせて再構築する
		/// </summary>
		protected override bool OnPropertyChanged()
		{
			if (stageWayPoints.Count < 1 ||
				stageWayPoints[0] == null
				)
			{
				return false;
			}
			// The parent is anchored, not the feature, so deadAreaOffset stays relative to the
			// waypoint.
			Prirerex.Util.AddComponentIfNotExist<ObjectPositionAnchor>(featureParent).anchorTransform	= stageWayPoints[0].transform;
			return true;
		}

		/// <summary>
		/// ウエイグループのタイプを取得する
		/// </summary>
		public override WayGroupType GetWayGroupType()
		{
			return WayGroupType.EnemyDead;
		}
		/// <summary>
		/// グループによるエッジの属性を更新する
		/// </summary>
		protected override bool OnUpdateEdgeAttribute()
		{
			return true;
		}

		public Vector2		deadAreaSize
		{
			get
			{
				return	featureEnemyDead.transform.localScale;
			}
			set
			{
				// Scale holds the area size; z is fixed at 1 and dropped again by the getter.
				featureEnemyDead.transform.localScale	= new Vector3(value.x, value.y, 1f);
			}
		}

		public Vector2		deadAreaOffset
		{
			get
			{
				return	featureEnemyDead.transform.localPosition;
			}
			set
			{
				featureEnemyDead.transform.localPosition	= new Vector3(value.x, value.y, 1f);
			}
		}


		public StageWayPoint	wayPoint
		{
			get
			{
				return	stageWayPoints[0];
			}
		}
	}
}
