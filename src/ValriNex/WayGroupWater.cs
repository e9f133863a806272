/*
 * Defines the water way group, which uses two way points to anchor a water feature's rectangle:
 * the first point fills two anchor slots and the second point fills the other two. leftTopOffset
 * and rightBottomOffset expose the feature's four edge offsets as two vectors.
 */
using UnityEngine;

namespace ValriNex
{
	[ExecuteInEditMode]
	public class WayGroupWater : WayGroup
	{
		private FeatureWater featureWater;

        //--------------------------

		public override void Awake()
		{
			base.Awake();

			// 初期作成
			featureWater = MakeFeatureIfNotExist<FeatureWater>(FeatureType.Water, this.gameObject);

			// 水用初期値
			Prirerex.Util.ListResize<StageWayPoint>(stageWayPoints, 2);// 初期値だとリストが0個なので、2

			InvokePropertyChanged();
		}

        //--------------------------

		protected override bool OnPropertyChanged()
		{
			if (stageWayPoints.Count < 2 || stageWayPoints[0] == null || stageWayPoints[1] == null)
				return false;

			// 地形計算
			Transform st = WayPointAt(0).transform;
			Transform ct = WayPointAt(1).transform;

			// Only the anchors are set here; the four edge offsets are left to leftTopOffset and
			// rightBottomOffset.
			featureWater.objectAnchor.SetAnchor(st, st, ct, ct);

			return true;
		}

        //--------------------------

        public Vector2 leftTopOffset {
            // x carries the left offset and y the top offset; rightBottomOffset pairs right with x
            // and bottom with y the same way.
            get { return new Vector2(featureWater.objectAnchor.leftOffset, featureWater.objectAnchor.topOffset); }
            set { featureWater.objectAnchor.leftOffset = value.x; featureWater.objectAnchor.topOffset = value.y; }
        }

        public Vector2 rightBottomOffset {
            get { return new Vector2(featureWater.objectAnchor.rightOffset, featureWater.objectAnchor.bottomOffset); }
            set { featureWater.objectAnchor.rightOffset = value.x; featureWater.objectAnchor.bottomOffset = value.y; }
        }

        //--------------------------

        public override WayGroupType GetWayGroupType()
		{
			return WayGroupType.Water;
		}

		//--------------------------

		protected override bool OnUpdateEdgeAttribute()
		{
			// エッジ種別は特になし
			return true;
		}
	}
}
