/*
 * Defines the wall way group, which turns two or more way points into three features: a cling
 * area, a climb-up area and a wall-side check area. On each property change it removes null points
 * and sorts the rest by height. It then anchors the features between the highest point (used as
 * the wall transform) and the lowest point. Offsets are mirrored by the forward facing, and all
 * three features share one centre offset. The edge step links neighbouring points in list order as
 * ClingUp edges one way and ClingDown edges the other.
 */
using UnityEngine;

namespace ValriNex
{
    [ExecuteInEditMode]
	public class WayGroupWall : WayGroup
	{
        /// <summary>
        /// Used as a vertical offset of 0.15 in both the cling area and the climb-up area.
        /// </summary>
        private const float ClimbUpHeight = 0.15f;// 上から乗る時の、爪先の高さ
        private const float WallTickness = 1f;// 壁の厚み

        //-------------
        // feature

        private FeatureCling featureCling;// 壁にはり付く位置
        private FeatureClimbUp featureClimbUp;// 壁を登る位置
        private FeatureWallSide featureWallSide;// 壁壁際検査位置

        //-------------
        // プロパティ

        [SerializeField]
        private Vector2 mWallOffset = new Vector2(0.5f, -0.5f);// 壁の Transform のずれ。描画中心位置を図形エディタ上で正確に合わせるため

        [SerializeField]
        private Facing mForwardFacing = Facing.R;

        //--------------------------

        public override void Awake()
		{
			base.Awake();
			
			// 初期作成
			featureCling = MakeFeatureIfNotExist<FeatureCling>(FeatureType.WallCling, this.gameObject);
			featureClimbUp = MakeFeatureIfNotExist<FeatureClimbUp>(FeatureType.WallClimbUp, this.gameObject);
            // The wall-side feature gets an explicit object name and is set to the left side on
            // every Awake.
            featureWallSide = MakeFeatureIfNotExist<FeatureWallSide>(FeatureType.WallSide, this.gameObject, "FeatureWallSideL");
            featureWallSide.side = Facing.L;

            InvokePropertyChanged();

        }

        public Facing forwardFacing {
            get { return mForwardFacing; }
            set { mForwardFacing = value; }
        }

        public Vector2 wallOffset {
            get { return mWallOffset; }
        }

		//--------------------------

		protected override bool OnPropertyChanged()
		{
			// null チェック
			stageWayPoints.RemoveAll(_w => _w == null);

			// Two points are the least that give distinct top and bottom transforms; with fewer,
			// no feature is updated.
			if (stageWayPoints.Count < 2)
				return false;

            // 位置でソートしておく
            stageWayPoints.Sort((_w1, _w2) => _w1.transform.position.y.CompareTo(_w2.transform.position.y));

            Transform upperTransform = stageWayPoints[stageWayPoints.Count - 1].transform;
            Transform lowerTransform = stageWayPoints[0].transform;

            Transform wallTransform = upperTransform;

            // 壁オフセット位置。壁を基準位置でわかりやすく描画するため
            Vector2 wallOff;
            // With the default (0.5, -0.5), facing R keeps it and any other facing gives (-0.5,
            // -0.5).
            if (mForwardFacing == Facing.R) {
                wallOff = mWallOffset;
            }
            else {
                wallOff = mWallOffset;
                wallOff.x *= -1;
            }

            // ぺたっとくっつくのは下側
            featureCling.objectAnchor.Reset();
            // Three anchors use the top point and the fourth the bottom point, so the cling area
            // reaches down to the lowest way point.
            featureCling.objectAnchor.SetAnchor(wallTransform, wallTransform, wallTransform, lowerTransform);
            if (mForwardFacing == Facing.R) {
                // For R the wall thickness goes in the third offset slot; for other facings it
                // goes as a negative value in the first slot, mirroring the area.
                featureCling.objectAnchor.SetOffset(0, -ClimbUpHeight, WallTickness, 0);
            }
            else {
                featureCling.objectAnchor.SetOffset(-WallTickness, -ClimbUpHeight, 0, 0);
            }
            featureCling.objectAnchor.centerOffset = wallOff;

            // climbup底辺ラインはフィギュアの頂上
            featureClimbUp.objectAnchor.Reset();
            // All four anchors use the top point, so the climb-up area stays at the top of the
            // wall whatever the wall's height.
            featureClimbUp.objectAnchor.SetAnchor(wallTransform, wallTransform, wallTransform, wallTransform);
            if (mForwardFacing == Facing.R) {
                featureClimbUp.objectAnchor.SetOffset(0, 0, WallTickness, -ClimbUpHeight);
            }
            else {
                featureClimbUp.objectAnchor.SetOffset(-WallTickness, 0, 0, -ClimbUpHeight);
            }
            featureClimbUp.objectAnchor.centerOffset = wallOff;

            // 壁側面線（かなりいい加減）
            featureWallSide.objectAnchor.Reset();
            // Anchors alternate between top and bottom points, so the side area spans the whole
            // wall height.
            featureWallSide.objectAnchor.SetAnchor(wallTransform, lowerTransform, wallTransform, lowerTransform);
            // オフセット的には、壁奥行きの値を使ってはいけない、壁の奥行は変な値になってるから
            if (mForwardFacing == Facing.R) {
                // The thickness here sits on the side opposite to the cling area's thickness, and
                // the second slot is 1 for both facings.
                featureWallSide.objectAnchor.SetOffset(-WallTickness, 1, 0, 0);
            }
            else {
                featureWallSide.objectAnchor.SetOffset(0, 1, WallTickness, 0);
            }
            featureWallSide.objectAnchor.centerOffset = wallOff;

            return true;
		}

		//--------------------------

		public override WayGroupType GetWayGroupType()
		{
			return WayGroupType.Wall;
		}

		//--------------------------

		protected override bool OnUpdateEdgeAttribute()
		{
			// Because of &&, once a call returns false the remaining calls in that loop are
			// skipped; with three sorted points the loops set 0→1, 1→2 as ClingUp and 2→1, 1→0 as
			// ClingDown.
			bool ret0 = true;
			for (int i=0; i<stageWayPoints.Count-1; i++) {
				ret0 = ret0 && WayUtil.SetEdgeTypeAndGroup(this, WayPointAt(i), WayPointAt(i+1), EdgeType.ClingUp);
			}

			bool ret1 = true;
			for (int i=stageWayPoints.Count-1; i>0; i--) {
				ret1 = ret1 && WayUtil.SetEdgeTypeAndGroup(this, WayPointAt(i), WayPointAt(i-1), EdgeType.ClingDown);
			}

			// The group reports success if either direction completed.
			return ret0 || ret1;
		}
	}
}
