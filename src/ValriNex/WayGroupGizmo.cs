/*
 * Draws an editor gizmo for the WayGroup on the same object: a plane colored by legality, and one
 * arrow from the group to each related point. DrawGizmo runs from Awake and Update and initializes
 * on first use. It rebuilds the plane and arrows only when NeedUpdate sees a change, and updates
 * every arrow each frame. The old* fields cache the legality, scale and point list from the last
 * rebuild.
 */
namespace ValriNex
{
	using UnityEngine;
	using Pivot = UIWidget.Pivot;
	using System.Collections.Generic;

	/// <summary>
	/// ウエイグループのギズモ
	/// </summary>
	[ExecuteInEditMode]
	public class WayGroupGizmo : MonoBehaviour
	{
		/// <summary>
		/// 対象のグループ
		/// </summary>
		WayGroup								wayGroup;
		PlaneGizmo								planeGizmo;

		List<ArrowDrawer>						arrowDrawers;
		List<StageWayPoint>						oldRelationWayPoints;
		bool									oldLegal;
		float									oldScale;
		float									lastNeedUpdateTime;

		void Initialize()
		{
			// A non-null arrowDrawers list doubles as the initialized flag.
			if (arrowDrawers != null)
			{
				return;
			}
			GizmoUtil.SetEnable(this);
			wayGroup		= Prirerex.Util.GetComponent<WayGroup>(gameObject, true);
			arrowDrawers	= new List<ArrowDrawer>();
			planeGizmo		= Prirerex.Util.AddComponentIfNotExist<PlaneGizmo>(gameObject);
			oldRelationWayPoints = new List<StageWayPoint>();
			oldLegal		= false;
			lastNeedUpdateTime	= 0f;
			UpdateGizmo();
		}
		void Awake()
		{
			DrawGizmo();
		}
		void Update()
		{
			DrawGizmo();
		}

		void DrawGizmo()
		{
			Initialize();
			if (NeedUpdate())
			{
				UpdateGizmo();
			}
			arrowDrawers.ForEach(delegate(ArrowDrawer _p){
				_p.Update();
			});
		}
		bool NeedUpdate()
		{
			// プレイ中はアップデート間隔をあける
			if (Application.isPlaying && Time.time - lastNeedUpdateTime < 0.5f)
			{
				return	false;
			}
			lastNeedUpdateTime	= Time.time;
			// 状態が変わった
			if (wayGroup.isLegalGroup != oldLegal)
			{
				return	true;
			}
			// スケールが変わった
			if (oldScale != GizmoUtil.scale)
			{
				return	true;
			}
			// 要素が変わった
			int	n	= 0;
			// Compares by position with the cached list, and a null entry matching a cached null
			// counts as unchanged.
			foreach (StageWayPoint _p in wayGroup.gizmoRelationWayPoints)
			{
				if (n >= oldRelationWayPoints.Count
					|| _p != oldRelationWayPoints[n]
				   )
				{
					return	true;
				}
				n++;
			}

			return	false;
		}

		void UpdateGizmo()
		{
			// 色更新
			planeGizmo.color		= wayGroup.isLegalGroup ? Color.blue : Color.red;
			planeGizmo.pivot		= Pivot.Center;
			planeGizmo.planeSize	= new Vector2(GizmoUtil.scale, GizmoUtil.scale);
			planeGizmo.UpdateProperty();
			NGUITools.SetDirty(planeGizmo);
			// 矢印再設定
			arrowDrawers.Clear();
			oldRelationWayPoints.Clear();
			foreach (StageWayPoint _p in wayGroup.gizmoRelationWayPoints)
			{
				if (_p != null)
				{
					ArrowDrawer	ad	= new ArrowDrawer(gameObject);
					ad.SetStartEndTransform(transform, _p.transform);
					ad.color	= wayGroup.isLegalGroup ? Color.green : Color.red;
					ad.scale	= GizmoUtil.scale;
					arrowDrawers.Add(ad);
				}
				// Nulls are cached too, so positions line up with the comparison in NeedUpdate.
				oldRelationWayPoints.Add(_p);
			}
			planeGizmo.UpdateProperty();

			oldLegal		= wayGroup.isLegalGroup;
			oldScale		= GizmoUtil.scale;
		}
	}
}
