/*
 * Variant of the three-point spawn group in which the caller picks the enemy ID when building
 * EnemySpawnParam. Awake sizes the list to three, finds or creates one spawn position feature
 * under FeatureParent, then rebuilds. Legality needs only the three points. The offset and size
 * properties write the feature's local position and scale.
 */
namespace ValriNex
{
	using UnityEngine;
	using System;

	/// <summary>
	/// 敵スポーン
	/// 生成する敵は呼び出し側で指定する
	/// </summary>
	[ExecuteInEditMode]
	public class WayGroupEnemySpawn2 : WayGroup
	, IPlugConnectable
	{
		public GameObject				featureParent;

		public FeatureItemSpawnPosition			featureEnemySpawnPosition;

		public override void Awake()
		{
			base.Awake();
			Prirerex.Util.ListResize(stageWayPoints, 3);
			featureParent					= MakeGameObjectIfNotExist(gameObject, "FeatureParent");
			// No name is passed, so the child is named after FeatureType.ItemSpawnPosition.
			featureEnemySpawnPosition		= MakeFeatureIfNotExist<FeatureItemSpawnPosition>(FeatureType.ItemSpawnPosition, featureParent);

			InvokePropertyChanged();
		}
		/// <summary>
		/// パラメータが変更された
		/// 気を利かせて再構築する
		/// </summary>
		protected override bool OnPropertyChanged()
		{
			if (stageWayPoints.Count < 3
				|| stageWayPoints[0] == null
				|| stageWayPoints[1] == null
				|| stageWayPoints[2] == null
				)
			{
				return false;
			}

			// Anchoring the parent to point 0 keeps spawnPositionOffset relative to the start
			// point.
			Prirerex.Util.AddComponentIfNotExist<ObjectPositionAnchor>(featureParent).anchorTransform	= stageWayPoints[0].transform;

			return true;
		}

		/// <summary>
		/// エッジの属性を更新する
		/// </summary>
		protected override bool OnUpdateEdgeAttribute()
		{
			return	true;
		}

		/// <summary>
		/// 座標もサイズもローカル座標を指定すること!
		/// </summary>
		public Vector2		spawnPositionOffset
		{
			get
			{
				return featureEnemySpawnPosition.transform.localPosition;
			}
			set
			{
				featureEnemySpawnPosition.transform.localPosition	= new Vector3(value.x, value.y, 1f);
			}
		}

		/// <summary>
		/// 座標もサイズもローカル座標を指定すること!
		/// </summary>
		public Vector2		spawnPositionSize
		{
			get
			{
				return featureEnemySpawnPosition.transform.localScale;
			}
			set
			{
				featureEnemySpawnPosition.transform.localScale	= new Vector3(value.x, value.y, 1f);
			}
		}

		/// <summary>
		/// EnemySpawnParamを作る
		/// </summary>
		/// <param name="enemyid">生成する敵の名前</param>
		public EnemySpawnParam	MakeEnemySpawnParam(string enemyid)
		{
			// Unlike WayGroupEnemySpawn, no level is assigned here, and points 0 to 2 are read
			// without null checks.
			return new EnemySpawnParam(){
				spawnPosition		= featureEnemySpawnPosition.CalcSpawnPosition(),
				startStageWayPoint	= stageWayPoints[0],
				moveRange1			= stageWayPoints[1],
				moveRange2			= stageWayPoints[2],
				spawnEnemyID		= enemyid,
			};
		}

		/// <summary>
		/// プラグ接続
		/// </summary>
		public PlugConnection plugConnection
		{
			get;
			set;
		}

		/// <summary>
		/// ウエイグループのタイプを取得する
		/// </summary>
		public override WayGroupType GetWayGroupType()
		{
			return WayGroupType.EnemySpawn2;
		}
	}
}
