/*
 * Shows a WayGraph by giving each of its WayPoints a child object with a WayPointGizmo, kept in
 * step through the graph's add and remove events and refreshed by a per-frame coroutine. ShowStart
 * binds a graph and ShowEnd unbinds it, while MakeWayGraphGizmo creates the shared instance bound
 * to the first active StageWayGraph.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Prirerex;
using UnityEngine;

namespace ValriNex {
	/// <summary>
	/// WayGraphをWayPointGizmoで表示する
	/// </summary>
	public class WayGraphGizmo : MonoBehaviour {
		static WayGraphGizmo instance;
		Dictionary<WayPoint, WayPointGizmo> gizmoMap;
		
		WayGraph wayGraph;
		
		FrameCoroutine frameCoroutine;

		void Awake()
		{
			// Awake runs inside AddComponent for an active object, so the instance made by
			// MakeWayGraphGizmo is registered before ShowStart.
			instance = this;
			
			gizmoMap = new Dictionary<WayPoint, WayPointGizmo>();
			frameCoroutine = new FrameCoroutine();
		}
		
		void OnDisable()
		{
			ShowEnd();
		}
		
		public void ShowStart (WayGraph graph) {
			Log.Assert(graph != null, "graphがnull");
			
			// Unbinding first keeps a rebind from leaving the handlers and gizmos of the previous
			// graph.
			ShowEnd();
			
			wayGraph = graph;
			
			
			foreach (var p in graph.wayPointList) {
				AddWayPoint(p);
			}
			
			wayGraph.onWayPointAdded += OnWayPointAdded;
			wayGraph.onWayPointRemoved += OnWayPointRemoved;
			
			frameCoroutine.Start(UpdateCoroutine());
		}
		
		/// <summary>
		/// 表示を終了する.objectは残る.
		/// </summary>
		public void ShowEnd ()
		{
			if (wayGraph == null) {
				return;
			}
			Log.Warning();
			frameCoroutine.Clear();
			
			wayGraph.onWayPointAdded -= OnWayPointAdded;
			wayGraph.onWayPointRemoved -= OnWayPointRemoved;
			
			while (gizmoMap.Count > 0) {
				RemoveWayPoint (gizmoMap.First().Key);
			}
			wayGraph = null;
		}
		
		IEnumerator UpdateCoroutine () {
			while (true) {
				int count = gizmoMap.Count; 
				foreach (var kvp in gizmoMap) {
					kvp.Value.UpdateState();
					// After a break the remaining gizmos wait for the next pass.
					if (gizmoMap.Count != count ) {
						// 途中でコレクションが操作されています
						// というエラーが出るためbreakしている ここがやっかいだよ
						break;
					}
				}
				yield return 0;
			}
		}
		
		void OnWayPointAdded(WayPoint w)
		{
			AddWayPoint(w);
		}
		
		void OnWayPointRemoved(WayPoint w) {
			RemoveWayPoint(w);
		}
		
		void AddWayPoint(WayPoint w)
		{
			if (gizmoMap.ContainsKey(w)) {
				Log.Warning("w:{0}はすでに追加されている", w.name);
				return;
			}
			
			var go = new GameObject();
			Util.AddChildIdentity(gameObject, go);
			
			var wayPointGizmo = go.AddComponent<WayPointGizmo>();
			gizmoMap[w] = wayPointGizmo;
			wayPointGizmo.ShowStart(w);
		}
		
		void RemoveWayPoint(WayPoint w) {
			if (!gizmoMap.ContainsKey(w)) {
				Log.Warning("w:{0}はすでに削除されている", w.name);
				return;
			}
			
			var gizmo = gizmoMap[w];
			gizmoMap.Remove(w);
			// The map entry goes now, but Unity's Destroy removes the object only at the end of
			// the frame.
			Destroy(gizmo.gameObject);
		
		}
		
		public static WayGraphGizmo MakeWayGraphGizmo () {
			if (instance != null) {
				return instance;
			}
			
			// Returns null without creating anything when no StageWayGraph is active and enabled.
			var array = FindObjectsOfType<StageWayGraph>();

			var g= array.FirstOrDefault((_g) => _g.isActiveAndEnabled);
			if (g == null) {
				return null;
			}
			
			var go = new GameObject();
			go.name = "WayGraphGizmo";
			var gizmo = go.AddComponent<WayGraphGizmo>();

			gizmo.ShowStart(g.wayGraph);
			return gizmo;
		}
		
		/// <summary>
		/// Awake sets instance, so this stays null until a WayGraphGizmo exists.
		/// </summary>
		public static WayGraphGizmo Get(){
			// 1回もMake関数を呼んでいないと返せない
			return instance;
		}
	}
}
