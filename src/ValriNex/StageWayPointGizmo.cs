/*
 * Draws a point's view as a plane sized by GizmoUtil.scale plus a yellow arrow to each linked
 * point. DrawGizmo runs on Awake and every Update, initializing lazily and rebuilding arrows and
 * plane only when NeedUpdate sees a scale or link change. Every arrow is updated on each call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Pivot = UIWidget.Pivot;

namespace ValriNex {
	[ExecuteInEditMode]
	public class StageWayPointGizmo : MonoBehaviour {
		StageWayPoint wayPoint;
		
		PlaneGizmo planeGizmo;
		
		List<ArrowDrawer> arrowDrawers;
		
		List<StageWayPoint> lastOriginalLinks;
		
		float lastNeedUpdateTime;
		
		float lastScale;
		
		bool Initialize () {
			GizmoUtil.SetEnable(this);
			if (wayPoint != null && planeGizmo != null && arrowDrawers != null && lastOriginalLinks != null) {
				// 初期化してある
				return true;
			}

			var w = Prirerex.Util.GetComponent<StageWayPoint>(gameObject, true);
			
			// Without an owning StageWayGraph nothing is set up, and Initialize retries on the
			// next call.
			if (w.stageWayGraph == null) {
				return false;
			}
			
			lastNeedUpdateTime = 0f;
			wayPoint = w;

			lastScale = 0f;
			arrowDrawers = new List<ArrowDrawer>();
			lastOriginalLinks = new List<StageWayPoint>();
			
			planeGizmo = Prirerex.Util.AddComponentIfNotExist<PlaneGizmo>(gameObject);
			planeGizmo.pivot = Pivot.Center;
			
			return true;
		}
		
		void Awake () {
			DrawGizmo();
		}
		
			
		void Update () {
			DrawGizmo();
		}
		
		void DrawGizmo () {
			if (!Initialize()) {
				// 初期化できない
				return;
			}

			if (NeedUpdate()) {
				UpdateArrowDrawers();
				UpdatePlane();
			}
			arrowDrawers.ForEach((_p) => {_p.Update ();});
			
			
		}
		
		bool NeedUpdate() {
			// In play mode the check runs at most every half second; in the editor it runs on
			// every call.
			if (Application.isPlaying && Time.time - lastNeedUpdateTime < 0.5f) {
				return false;
			}
			lastNeedUpdateTime = Time.time;
			// lastScale starts at zero, so the first check rebuilds unless the scale is zero.
			if (lastScale != GizmoUtil.scale) {
				return true;
			}
			
			if (wayPoint.originalLinks.Count() != lastOriginalLinks.Count) {
				return true;
			}
			
			{
				int i = 0;
				foreach (var p in wayPoint.originalLinks) {
					if (p != lastOriginalLinks[i]) {
						return true;
					}
					i += 1;
				}
			}
			
			return false;
			
		}
		
		void UpdatePlane () {
			planeGizmo.planeSize = Vector2.one * GizmoUtil.scale;
			planeGizmo.color = GizmoUtil.stageWayPointGizmoColor;
			planeGizmo.UpdateProperty();
			NGUITools.SetDirty(planeGizmo);
		}
		
		void UpdateArrowDrawers () {
			// 初期化
			arrowDrawers.Clear();
			lastOriginalLinks.Clear();
			
			lastScale = GizmoUtil.scale;
			foreach (var p in wayPoint.originalLinks) {
				// Null links are recorded too, keeping lastOriginalLinks index-aligned with
				// originalLinks for NeedUpdate, though no arrow is made for them.
				lastOriginalLinks.Add(p);
				if (p != null) {
					ArrowDrawer d = new ArrowDrawer(gameObject);
					d.color = Color.yellow;
					d.scale = GizmoUtil.scale;
					d.SetStartEndTransform(transform, p.transform);
					arrowDrawers.Add(d);
				}
			}
		}
		
	}
}
