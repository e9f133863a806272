/*
 * Three-point spawn group: point 0 is the start, and points 1 and 2 are the ends of the range
 * copied into EnemySpawnParam. Awake sizes the list to three, finds or creates a trigger feature
 * and a spawn position feature under FeatureParent, then rebuilds. The group is legal only when
 * all three points are set and spawnEnemyID is not empty. The Vector2 properties map straight onto
 * the features' local transforms.
 */
namespace ValriNex
{
	using UnityEngine;
	using System;

	/// <summary>
	/// 敵スポーン
	/// <description>
	/// パスのイメージ
	/// ・OnEnemySpanTriggerの中に
	/// パス0(スポーンポイント)->パス1(行くべき場所1)->パス2(行くべき場所2)
	/// 	\-->パス2(行くべき場所2)->パス1(行くべき場所1)->パス0(スポーンポイント)
	/// を作る
	///
	/// ・OnEnemySpanTriggerイベントが呼ばれたら敵をスポーン
	///
	/// ・敵は		アクション
	/// パス1->パス2->パス1->パス2を繰り返す
	///
	/// 敵の生成ルールは変わるかもしれない
	/// その都度、編集するので
	/// 汎用的にはしないこと
	/// </description>
	/// </summary>
	[ExecuteInEditMode]
	public class WayGroupEnemySpawn : WayGroup
	, IPlugConnectable
	{
		public GameObject				featureParent;

		public FeatureItemSpawn					featureEnemySpawnTrigger;
		public FeatureItemSpawnPosition			featureEnemySpawnPosition;

		/// <summary>
		/// 生成する敵の名前
		/// </summary>
		public	string				spawnEnemyID	= string.Empty;
		/// <summary>
		/// 敵もレベル制にする
		/// </summary>
		public	int					spawnEnemyLevel	= 1;
		/// <summary>
		/// 一度に生成する数
		/// </summary>
		public	int					spawnCount	= 1;

		public override void Awake()
		{
			base.Awake();
			Prirerex.Util.ListResize(stageWayPoints, 3);
			featureParent					= MakeGameObjectIfNotExist(gameObject, "FeatureParent");
			// Explicit names EnemySpawn and EnemySpawnPosition are needed because both features
			// share one parent, and the default would be each enum name.
			featureEnemySpawnTrigger		= MakeFeatureIfNotExist<FeatureItemSpawn>(FeatureType.ItemSpawn,			featureParent, "EnemySpawn");
			featureEnemySpawnPosition		= MakeFeatureIfNotExist<FeatureItemSpawnPosition>(FeatureType.ItemSpawnPosition,	featureParent, "EnemySpawnPosition");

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
				|| string.IsNullOrEmpty(spawnEnemyID)
				)
			{
				return false;
			}

			// Anchoring FeatureParent to point 0 makes the trigger and spawn offsets local to the
			// start point.
			Prirerex.Util.AddComponentIfNotExist<ObjectPositionAnchor>(featureParent).anchorTransform	= stageWayPoints[0].transform;

			return true;
		}

		/// <summary>
		/// ウエイグループのタイプを取得する
		/// </summary>
		public override WayGroupType GetWayGroupType()
		{
			return WayGroupType.EnemySpawn;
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
		/// グローバルを指定しないこと!!!
		/// </summary>
		public Vector2		spawnTriggerSize
		{
			get
			{
				return featureEnemySpawnTrigger.transform.localScale;
			}
			set
			{
				// Only x and y are taken and z is fixed at 1, so (4, 2) becomes scale (4, 2, 1).
				featureEnemySpawnTrigger.transform.localScale	= new Vector3(value.x, value.y, 1f);
			}
		}

		/// <summary>
		/// 座標もサイズもローカル座標を指定すること!
		/// グローバルを指定しないこと!!!
		/// </summary>
		public Vector2		spawnTriggerOffset
		{
			get
			{
				return featureEnemySpawnTrigger.transform.localPosition;
			}
			set
			{
				featureEnemySpawnTrigger.transform.localPosition	= new Vector3(value.x, value.y, 1f);
			}
		}

		/// <summary>
		/// 座標もサイズもローカル座標を指定すること!
		/// グローバルを指定しないこと!!!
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
		/// EnemySpawnParamを作る
		/// </summary>
		public EnemySpawnParam	MakeEnemySpawnParam()
		{
			// Points 0 to 2 are indexed directly, so the list must already hold three entries.
			return new EnemySpawnParam(){
				spawnPosition		= featureEnemySpawnPosition.CalcSpawnPosition(),
				startStageWayPoint	= stageWayPoints[0],
				moveRange1			= stageWayPoints[1],
				moveRange2			= stageWayPoints[2],
				spawnEnemyID		= spawnEnemyID,
				spawnEnemyLevel		= spawnEnemyLevel,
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
	}
}
