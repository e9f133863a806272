/*
 * Builds a chain of hang waypoints from a FeatureHangParent: one point on top of each FeatureHang
 * box, one at the bottom of the last box, and a HangDown edge from point 0 to nextPoint.
 * MakeInitialWayPoints creates the points, registers them in the graph and links them in play
 * mode, and OnUpdateEdgeAttribute marks those links. During play, a clone moves this group to the
 * new feature and builds a new group for the old one, and a destroy removes the points and the
 * group.
 */
namespace ValriNex
{
	using UnityEngine;
	using Pivot = UIWidget.Pivot;
	using System;
	using System.Collections;
	using System.Collections.Generic;

	/// <summary>
	/// ぶら下がり
	/// ぶら下がり可能オブジェクトにアタッチする専用
	/// privateぽい使い方はしないこと
	/// </summary>
	[ExecuteInEditMode]
	public class WayGroupHang : WayGroup
	{
		public FeatureHangParent	featureHangParent;

		/// <summary>
		/// 最後の着地ポイント
		/// クローンしたときに専用の着地ポイントを作る
		/// </summary>
		public StageWayPoint		nextPoint;

		public override void Awake()
		{
			base.Awake();
			InvokePropertyChanged();
		}

		public override void OnDestroy()
		{
			base.OnDestroy();
			DestroyStageWayPoints();
		}

		public override void Start()
		{
			base.Start();

			// Events are subscribed only in play mode, so edit-mode objects never react to clones.
			if (Application.isPlaying && featureHangParent != null)
			{
				featureHangParent.onClone	+= OnHangParentClone;
				featureHangParent.onDestroy	+= OnHangParentDestroy;
			}
		}

		void OnHangParentClone(FeatureHangParent c)
		{
			// Saved first, because MoveStagePointsToFeature replaces featureHangParent with the
			// clone.
			FeatureHangParent	old	= featureHangParent;
			MoveStagePointsToFeature(c);
			AttachWayGroupHang(old);
		}

		void OnHangParentDestroy()
		{
			DestroyStageWayPoints();
			stageWayGraph.DestroyWayGroup(this);
		}

		/// <summary>
		/// ぶら下がりフィーチャーの大きさに合わせて、その場に初期ウエイポイントを形成する
		/// </summary>
		public void MakeInitialWayPoints()
		{
			Prirerex.Log.Assert(featureHangParent != null);

			// Old points are destroyed first, so calling this again rebuilds the chain instead of
			// appending to it.
			DestroyStageWayPoints();

			StageWayPoint	newPoint	= null;
			foreach (FeatureHang _p in featureHangParent.featureHangs)
			{
				newPoint	= WayUtil.MakeStageWayPoint(stageWayGraph.goPointParent);
				SetWayPointAnchor(newPoint, _p.boxCollider2D, Pivot.Top);
				stageWayPoints.Add(newPoint);
				stageWayGraph.AddStageWayPoint(newPoint);
			}
			// 最後のは降りるやつ
			newPoint	= WayUtil.MakeStageWayPoint(stageWayGraph.goPointParent);
			SetWayPointAnchor(newPoint, featureHangParent.lastFeatureHang.boxCollider2D, Pivot.Bottom);
			stageWayPoints.Add(newPoint);
			stageWayGraph.AddStageWayPoint(newPoint);



			if (Application.isPlaying)
			{
				// 自動接続する
				for (int n = 0; n < stageWayPoints.Count - 1; n++)
				{
					// Neighbors are linked both ways; with four points that is 0-1, 1-2 and 2-3 in
					// each direction.
					stageWayPoints[n].AddNextPoint(stageWayPoints[n + 1]);
					stageWayPoints[n + 1].AddNextPoint(stageWayPoints[n]);
				}
			}

			// Point 0 is then linked to nextPoint, the shared landing point, again only in play
			// mode.
			if (Application.isPlaying)
			{
				// 自動接続する
				stageWayPoints[0].AddNextPoint(nextPoint);
			}

			NGUITools.SetDirty(this);
		}
		/// <summary>
		/// ウエイポイントを破棄する
		/// </summary>
		public void DestroyStageWayPoints()
		{
			CleanStageWayPoints();
			foreach (StageWayPoint _p in stageWayPoints)
			{
				if (stageWayGraph != null)
				{
					stageWayGraph.DestroyStageWayPoint(_p);
				}
				else
				{
					_p.SetDestroyReserve(0f);	// とりあえず次に壊す
				}
			}
			// An empty list makes OnPropertyChanged fail until MakeInitialWayPoints runs again.
			stageWayPoints.Clear();
			NGUITools.SetDirty(gameObject);
		}
		/// <summary>
		/// ウエイグループのタイプを取得する
		/// </summary>
		public override WayGroupType GetWayGroupType()
		{
			return	WayGroupType.Hang;
		}

		/// <summary>
		/// Hangフィーチャーを動かしたので
		/// stageWayPointsを入れ替える
		///　seawood/tico_farmだと上から降りてくるやつはうまく取れないことも
		/// </summary>
		/// <param name="p">移動したHangフィーチャー</param>
		void MoveStagePointsToFeature(FeatureHangParent p)
		{
			// イベント離す
			featureHangParent.onClone		-= OnHangParentClone;
			featureHangParent.onDestroy		-= OnHangParentDestroy;
			featureHangParent	= p;

			// 付け直し
			featureHangParent.onClone		+= OnHangParentClone;
			featureHangParent.onDestroy		+= OnHangParentDestroy;

			// Existing points are reused by index, so the clone must have as many FeatureHangs;
			// WayPointAt asserts otherwise. The bottom point sits at index Length, which is 3 for
			// three hangs.
			for (int n = 0; n < featureHangParent.featureHangs.Length; n++)
			{
				SetWayPointAnchor(WayPointAt(n), featureHangParent.featureHangs[n].boxCollider2D, Pivot.Top);
			}
			int	last	= featureHangParent.featureHangs.Length - 1;
			SetWayPointAnchor(WayPointAt(last + 1), featureHangParent.featureHangs[last].boxCollider2D, Pivot.Bottom);
		}
		/// <summary>
		/// クローンWayGroupHang呼び出し
		/// </summary>
		WayGroupHang	AttachWayGroupHang(FeatureHangParent p)
		{
			// Hangグループ作成
			WayGroupHang	newGroup	= ActionUtil.AddWayGroupComponent(new GameObject(), WayGroupType.Hang) as WayGroupHang;
			Prirerex.Util.AddChildIdentity(stageWayGraph.goGroupParent, newGroup.gameObject);
			newGroup.name				= name + "_clone";
			newGroup.transform.position	= transform.position;
			// フィーチャをアタッチ
			newGroup.featureHangParent	= p;
			// 最後の接続点
			newGroup.nextPoint			= nextPoint;
			// 接続点作成
			newGroup.MakeInitialWayPoints();
			// 初期化
			newGroup.InvokePropertyChanged();
			// Runs after the rebuild because UpdateEdgeAttribute does nothing on an illegal group.
			newGroup.UpdateEdgeAttribute();
			// エッジを向きを更新する
			foreach (StageWayPoint _p in newGroup.stageWayPoints)
			{
				foreach (StageEdge _e in _p.edgeList)
				{
					stageWayGraph.wayGraph.UpdateWhereTypeStageEdge(_e);
				}
			}
			// nextPoint is shared with this group, so its edges are refreshed after the new
			// HangDown edge is added.
			foreach (StageEdge _e in newGroup.nextPoint.edgeList)
			{
				stageWayGraph.wayGraph.UpdateWhereTypeStageEdge(_e);
			}
			return	newGroup;
		}

		/// <summary>
		/// パラメータが変更された
		/// 再構築が必要
		/// </summary>
		protected override bool OnPropertyChanged()
		{
			if (featureHangParent == null || stageWayPoints.Count <= 0)
			{
				return false;
			}

			return true;
		}
		/// <summary>
		/// エッジのステータスを更新する
		/// </summary>
		protected override bool OnUpdateEdgeAttribute()
		{
			bool	ret	= true;
			// With &&, the calls stop after the first failure, leaving the remaining edges as they
			// were.
			for (int n = 0; n < stageWayPoints.Count - 1; n++) {
				ret	= ret && WayUtil.SetEdgeTypeAndGroup(this, WayPointAt(n + 0), WayPointAt(n + 1), EdgeType.Hang);
				ret	= ret && WayUtil.SetEdgeTypeAndGroup(this, WayPointAt(n + 1), WayPointAt(n + 0), EdgeType.Hang);
			}
			ret	= ret && WayUtil.SetEdgeTypeAndGroup(this, WayPointAt(0), nextPoint, EdgeType.HangDown);
			return	ret;
		}

		void SetWayPointAnchor(StageWayPoint p, BoxCollider2D c, Pivot pivot)
		{
			ObjectAnchorBoxCollider2D 	anchor = Prirerex.Util.AddComponentIfNotExist<ObjectAnchorBoxCollider2D>(p.gameObject);
			anchor.boxCollider2D	= c;
			anchor.pivot			= pivot;
		}

		public override IEnumerable<StageWayPoint>		gizmoRelationWayPoints
		{
			get
			{
				foreach (StageWayPoint _p in stageWayPoints)
				{
					yield return	_p;
				}
				// nextPoint comes after the chain, so the gizmo also draws an arrow to the landing
				// point.
				yield return	nextPoint;
			}
		}
	}
}
