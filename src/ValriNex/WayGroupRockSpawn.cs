/*
 * Builds and maintains a rock-spawn way group: on Awake it makes sure there is one way point slot
 * and a child "FeatureParent" object that holds a trigger feature and a spawn-position feature,
 * then runs the property-change step once. That step anchors the feature parent to the first way
 * point, but only when that point and a rock ID are both set. The trigger and position properties
 * read the x and y of the two features' local transforms and write them back with z fixed at 1.
 * MakeRockSpawnParam bundles the rock ID, a spawn position computed by the position feature, the
 * first way point and the motion settings into one parameter object.
 */
using UnityEngine;

namespace ValriNex
{
	[ExecuteInEditMode]
	public class WayGroupRockSpawn : WayGroup, IPlugConnectable
	{
		public GameObject featureParent;
		public FeatureItemSpawn featureRockSpawnTrigger;
		public FeatureItemSpawnPosition featureRockSpawnPosition;// 生成位置特徴
		public Vector2 shotVelocity;
		public float angularVelocity;
		public string spawnRockID = string.Empty;
		public int spawnCount = 1;
		public float stopThresholdSpeed = 1f;

		//--------------------------

		public Vector2 triggerSize {
			get { return featureRockSpawnTrigger.transform.localScale; }
			// Only x and y come from the value; the z scale is always written as 1, so any other z
			// scale on the trigger is replaced.
			set { featureRockSpawnTrigger.transform.localScale = new Vector3(value.x, value.y, 1f); }
		}

		public Vector2 triggerOffset { // トリガー中心位置
			get { return featureRockSpawnTrigger.transform.localPosition; }
			set { featureRockSpawnTrigger.transform.localPosition = new Vector3(value.x, value.y, 1f); }
		}

		public Vector2 positionOffset {
			get { return featureRockSpawnPosition.transform.localPosition; }
			set { featureRockSpawnPosition.transform.localPosition = new Vector3(value.x, value.y, 1f); }
		}

		public Vector2 spawnPositionSize {
			get { return featureRockSpawnPosition.transform.localScale; }
			set { featureRockSpawnPosition.transform.localScale = new Vector3(value.x, value.y, 1f); }
		}

		//--------------------------

		public override void Awake()
		{
			base.Awake();

			// Later code reads stageWayPoints[0] directly, so at least one slot must exist before
			// OnPropertyChanged or MakeRockSpawnParam runs.
			Prirerex.Util.ListResize<StageWayPoint>(stageWayPoints, 1);// 初期値だとリストが0個なので、1

			featureParent = MakeGameObjectIfNotExist(this.gameObject, "FeatureParent");

			// Both features are children of featureParent, so anchoring featureParent in
			// OnPropertyChanged moves the trigger and the spawn area together.
			featureRockSpawnTrigger = MakeFeatureIfNotExist<FeatureItemSpawn>(FeatureType.ItemSpawn, featureParent);
			featureRockSpawnPosition = MakeFeatureIfNotExist<FeatureItemSpawnPosition>(FeatureType.ItemSpawnPosition, featureParent);

			// Called after the features exist, because OnPropertyChanged adds a component to
			// featureParent.
			InvokePropertyChanged();
		}

		//--------------------------

		protected override bool OnPropertyChanged()
		{
			// Without a first way point there is nothing to anchor to, so the method returns false
			// and changes nothing.
			if (stageWayPoints.Count < 1 || stageWayPoints[0] == null)
				return false;

			// An empty rock ID also stops the update before the anchor is touched.
			if (string.IsNullOrEmpty(spawnRockID))
				return false;

			// The anchor on featureParent is pointed at the first way point's transform so the
			// feature parent follows that point.
			ObjectPositionAnchor anchor = Prirerex.Util.AddComponentIfNotExist<ObjectPositionAnchor>(featureParent);
			anchor.anchorTransform = stageWayPoints[0].transform;

			return true;
		}


		//--------------------------

		protected override bool OnUpdateEdgeAttribute()
		{
			// エッジ種別は特になし
			return true;
		}

		//--------------------------

		public RockSpawnParam MakeRockSpawnParam()
		{
			// The spawn position is asked from the position feature each time this runs, so it
			// reflects that feature's transform at call time.
			return new RockSpawnParam() {
				rockID = spawnRockID,
				spawnPosition = featureRockSpawnPosition.CalcSpawnPosition(),
				startStageWayPoint = stageWayPoints[0],
				velocity = shotVelocity,
				angularVelocity = angularVelocity,
				stopThresholdSpeed = stopThresholdSpeed
			};
		}

		//--------------------------
		// overrides

		public override WayGroupType GetWayGroupType()
		{
			return WayGroupType.RockSpawn;
		}

		//--------------------------
		// IPlugConnectable

		public PlugConnection plugConnection { get; set; }
	}
}
