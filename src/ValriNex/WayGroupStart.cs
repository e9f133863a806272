/*
 * Defines the start way group, which keeps one way point and a start feature. Each property change
 * anchors that feature to a box reaching 1.5 units out from the point on all four sides.
 * GetFighterStartPosition places each fighter on a horizontal row centred on the start point, or
 * on a debug start position when the debug option is on. Spacing is 2 units per place, scaled by
 * the move facing; when the debug option is on, that facing also comes from the debug options.
 */
using UnityEngine;

namespace ValriNex
{
	[ExecuteInEditMode]
	public class WayGroupStart : WayGroup
	{
		private FeatureStart featureStart;

		// プロパティ
		[SerializeField]
		private Facing mMoveFacing = Facing.R;

		//--------------------------

		public override void Awake()
		{
			base.Awake();

			// 初期作成
			Prirerex.Util.ListResize<StageWayPoint>(stageWayPoints, 1);// 初期値だとリストが0個なので、1
			// Unlike the rock-spawn group, the start feature is created directly on this object,
			// not under a separate parent.
			featureStart = MakeFeatureIfNotExist<FeatureStart>(FeatureType.Start, this.gameObject);

			InvokePropertyChanged();
		}

		//--------------------------

		protected override bool OnPropertyChanged()
		{
			if (stageWayPoints.Count < 1 || stageWayPoints[0] == null)
				return false;

			// スタート位置更新
			float fighterMaxHalfHeight = 1.5f;
			Transform startTransform = stageWayPoints[0].transform;
			// The anchor is reset and all anchors and offsets are set again on every change, so
			// nothing from an earlier call carries over.
			featureStart.objectAnchor.Reset();
			featureStart.objectAnchor.SetAllAnchor(startTransform);
			// All four edges are fighterMaxHalfHeight (1.5) from the single anchor transform, with
			// opposite signs on opposite sides.
			featureStart.objectAnchor.SetOffset(-fighterMaxHalfHeight, fighterMaxHalfHeight, fighterMaxHalfHeight, -fighterMaxHalfHeight);

			return true;
		}

		//--------------------------

		public override WayGroupType GetWayGroupType()
		{
			return WayGroupType.Start;
		}

		//--------------------------

		protected override bool OnUpdateEdgeAttribute()
		{
			// エッジ種別は特になし
			return true;
		}

		//-------------
		// スタート位置取得

		public Vector2 GetFighterStartPosition(int fightercount, FighterPlace place)
		{
			Vector2 pos;

			// The same debug flag also switches moveFacing, so an overridden position always comes
			// with an overridden facing.
			if (!Service.serviceDebugOption.changeStartPosition) {
				pos = stageWayPoint.position;
			}
			else {
				pos = Service.serviceDebugOption.startPosition;
			}

			// Offsets are centred on pos: with a facing whose integer value is 1 and two fighters,
			// place 0 gives (0.5 - 0) * 2 = +1 and place 1 gives (0.5 - 1) * 2 = -1; the facing's
			// integer value scales the offset and can flip its sign.
			float space = ((fightercount - 1) * 0.5f - (int)place) * 2f * (int)moveFacing;
			return pos + new Vector2(space, 0);
		}

		//--------------------------
		// 便利クラス

		public StageWayPoint stageWayPoint {
			// Reads slot 0 without a check; Awake sizes the list to one slot.
			get { return stageWayPoints[0]; }
		}

		public Facing moveFacing {
			get {
				if (!Service.serviceDebugOption.changeStartPosition) {
					return mMoveFacing;
				}
				else {
					return Service.serviceDebugOption.moveFacing;
				}
			}
		}
	}
}
