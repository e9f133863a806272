/*
 * Three-point jump group with points 0, 1 and 2 as the left end, the top and the right end. Awake
 * finds or creates two Jumpable features, JumpableL and JumpableR, sets their sides, sizes the
 * list to three and rebuilds. The rebuild anchors each feature to its end point. The edge update
 * marks the four edges 0-1, 1-2, 1-0 and 2-1 as Jump or JumpExtend, chosen by jumpType.
 */
namespace ValriNex
{
	using UnityEngine;
	using System;

	/// <summary>
	/// ジャンプ
	/// 返し付き
	/// <description>
	/// パスのイメージ
	/// L -> C -> R
	/// そして
	/// L <- C <- R
	///
	/// そして
	/// L -> C -> L  ↑
	///		  \ ←   ↓
	///
	/// ウエイポイント
	/// L		左端
	/// C 		上のほう
	/// R 		右端
	///
	/// 通常は中が先端
	/// </description>
	/// </summary>
	[ExecuteInEditMode]
	public class WayGroupJump : WayGroup
	{
		public enum	JumpType{
			Normal,		// 通常
			Extend = 1,		// 伸びる
		};

		/// <summary>
		/// Read only in OnUpdateEdgeAttribute, so a change takes effect on the next
		/// UpdateEdgeAttribute.
		/// </summary>
		public JumpType		jumpType;

		/// <summary>
		/// 左端フィーチャー
		/// </summary>
		FeatureJumpable				featureJumpableL;
		/// <summary>
		/// 右端フィーチャー
		/// </summary>
		FeatureJumpable				featureJumpableR;

		public override void Awake()
		{
			base.Awake();
			// Separate names are needed because both features sit on this object and would
			// otherwise share the enum name.
			featureJumpableL	= MakeFeatureIfNotExist<FeatureJumpable>(FeatureType.Jumpable, gameObject, "JumpableL");
			featureJumpableL.side	= Facing.L;
			featureJumpableR	= MakeFeatureIfNotExist<FeatureJumpable>(FeatureType.Jumpable, gameObject, "JumpableR");
			featureJumpableR.side	= Facing.R;

			Prirerex.Util.ListResize(stageWayPoints, 3);
			InvokePropertyChanged();
		}
		/// <summary>
		/// ウエイグループのタイプを取得する
		/// </summary>
		public override WayGroupType GetWayGroupType()
		{
			return	WayGroupType.Jump;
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


			// 左端配置
			featureJumpableL.objectAnchor.Reset();
			featureJumpableL.objectAnchor.SetAllAnchor(WayPointAt(0).transform);
			featureJumpableL.objectAnchor.SetOffset(-0.5f, 0.5f, 0.5f, -0.5f);
			// 右端配置
			featureJumpableR.objectAnchor.Reset();
			featureJumpableR.objectAnchor.SetAllAnchor(WayPointAt(2).transform);
			featureJumpableR.objectAnchor.SetOffset(-0.5f, 0.5f, 0.5f, -0.5f);

			return	true;
		}

		/// <summary>
		/// グループによるエッジの属性を更新する
		/// </summary>
		protected override bool OnUpdateEdgeAttribute()
		{
			// Starts false and ORs each result, so the group stays legal if any one of the four
			// edges is set; an unknown jumpType returns false.
			bool	ret	= false;

			if (jumpType == JumpType.Normal)
			{
				ret	|= WayUtil.SetEdgeTypeAndGroup(this, WayPointAt(0), WayPointAt(1), EdgeType.Jump);
				ret	|= WayUtil.SetEdgeTypeAndGroup(this, WayPointAt(1), WayPointAt(2), EdgeType.Jump);
				ret	|= WayUtil.SetEdgeTypeAndGroup(this, WayPointAt(1), WayPointAt(0), EdgeType.Jump);
				ret	|= WayUtil.SetEdgeTypeAndGroup(this, WayPointAt(2), WayPointAt(1), EdgeType.Jump);
			}
			else if (jumpType == JumpType.Extend)
			{
				ret	|= WayUtil.SetEdgeTypeAndGroup(this, WayPointAt(0), WayPointAt(1), EdgeType.JumpExtend);
				ret	|= WayUtil.SetEdgeTypeAndGroup(this, WayPointAt(1), WayPointAt(2), EdgeType.JumpExtend);
				ret	|= WayUtil.SetEdgeTypeAndGroup(this, WayPointAt(1), WayPointAt(0), EdgeType.JumpExtend);
				ret	|= WayUtil.SetEdgeTypeAndGroup(this, WayPointAt(2), WayPointAt(1), EdgeType.JumpExtend);
			}
			else
			{
				Prirerex.Log.Error("不明なタイプ jumpType:{0}", jumpType);
			}

			return	ret;
		}
	}
}
