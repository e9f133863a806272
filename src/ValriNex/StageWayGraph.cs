/*
 * Holds one stage's path network and builds the runtime WayGraph from the StageWayPoint and
 * WayGroup components below this object. Awake creates the lists and the graph. Connect then
 * resets them, registers points and active groups, turns each point's stored links into edges,
 * refreshes attributes and hit-figure types, and finds the start, goal, range and spawn groups.
 * Outside play mode only reparenting and immediate destruction happen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ValriNex{
	/// <summary>
	/// Owns the runtime path network for one stage. Points and groups are tracked only while
	/// playing; in the editor, Add only reparents and Destroy destroys the object at once.
	/// </summary>
	public class StageWayGraph : MonoBehaviour {
		public WayGraph wayGraph{ get; private set; }
		
		/// <summary>
		/// スタート地点. Connect()するまではnull.
		/// </summary>
		public WayGroupStart wayGroupStart{ get; private set; }
		
		/// <summary>
		/// ゴール地点. Connect()するまではnull.
		/// </summary>
		public WayGroupGoal wayGroupGoal {
			get { 
				// Returns the first of possibly several goals, or null before Connect or when none
				// was found.
				if (wayGroupGoals == null || wayGroupGoals.Length <= 0) { return null; }
				return wayGroupGoals[0];
			}
		}
		
		/// <summary>
		/// ゴール地点(複数可). Connect()するまでは空リスト.
		/// </summary>
		public WayGroupGoal[] wayGroupGoals{ get; private set; }
		
		
		/// <summary>
		/// WayPointのリスト. Connect()するまでは空リスト.
		/// </summary>
		public List<StageWayPoint> stageWayPoints{ get; private set; }
	
		
		/// <summary>
		/// Range. Connect()するまではnull.
		/// </summary>
		public WayGroupMoveRange wayGroupMoveRange { get; private set; }
		
		
		/// <summary>
		/// Range. Connect()するまではnull.
		/// </summary>
		public WayGroupEnemySpawn2 wayGroupEnemySpawn2 { get; private set; }

		/// <summary>
		/// Needs play mode and a prior Awake, which creates the lists; a repeat call clears
		/// everything first so nothing is registered twice.
		/// </summary>
		public void Connect() {
			Prirerex.Log.Assert(Application.isPlaying);
			
			Clear();

			
			// Points are gathered including inactive objects, while groups below are gathered only
			// from active ones, so a disabled group is never registered.
			foreach (StageWayPoint p in gameObject.GetComponentsInChildren<StageWayPoint>(true)) {
				AddStageWayPoint(p);
			}
			
			foreach (WayGroup g in gameObject.GetComponentsInChildren<WayGroup>(false)) {
				AddWayGroup(g);
			}
			
			// point to pointを先につなぐのが大切
			foreach (StageWayPoint p in stageWayPoints) {
				p.ConnectUseOriginalLinks();
			}
			
			foreach (WayGroup g  in wayGroups) {
				g.UpdateEdgeAttribute();
			}
			
			// Iterates wayGraph.wayPointList rather than stageWayPoints because it also holds the
			// extra points that each edge pair adds.
			foreach (WayPoint p in wayGraph.wayPointList) {
				p.UpdateHitFigureWhereType();
			}
			
			wayGroupStart = Prirerex.Util.GetCompontInChildren<WayGroupStart>(gameObject, false);
			if (wayGroupStart == null) { Prirerex.Log.Warning("wayGroupStart is not exists"); }

			// Unlike the other lookups this gives an empty array, not null, when no goal exists.
			wayGroupGoals = gameObject.GetComponentsInChildren<WayGroupGoal>();
			if (wayGroupGoals.Length <= 0) { Prirerex.Log.Warning("wayGroupGoal is not exists"); }
			
			wayGroupMoveRange = Prirerex.Util.GetCompontInChildren<WayGroupMoveRange>(gameObject, false);
			
			wayGroupEnemySpawn2 = Prirerex.Util.GetCompontInChildren<WayGroupEnemySpawn2>(gameObject, false);
		}
		
		/// <summary>
		/// wayPointの削除と同時にgroupは削除されてしまうので配列として取ってきてそれを使って消す.
		/// </summary>
		public void Clear() {
			while (wayGroups.Count > 0) {
				RemoveWayGroup(wayGroups[0]);
			}
			while (stageWayPoints.Count > 0) {
				RemoveStageWayPoint(stageWayPoints[0]);
			}
		}


		public List<WayGroup> wayGroups{ get; private set; }
		void Awake() {
			Prirerex.Util.SetLayerRecursive(gameObject, ActionLayer.actionLayer);
			stageWayPoints = new List<StageWayPoint>();
			wayGroups = new List<WayGroup>();
			wayGraph = new WayGraph();
		}
		
		WayGraphGizmo wayGraphGizmo;
		
		GameObject mPointParent;
		
		GameObject mGroupParent;
		
		/// <summary>
		/// Finds the child named Points through Util.Find or creates one at identity transform,
		/// then caches it until that object is destroyed.
		/// </summary>
		public GameObject goPointParent{
			get{
				if (mPointParent == null) {
					mPointParent = Prirerex.Util.Find(gameObject, "Points", false);
					if (mPointParent == null) {
						mPointParent = new GameObject();
						mPointParent.name = "Points";
						Prirerex.Util.AddChildIdentity(gameObject, mPointParent);
					}
				}
				return mPointParent;
			}
		}

		public GameObject goGroupParent {
			get{
				if (mGroupParent == null) {
					mGroupParent = Prirerex.Util.Find(gameObject, "Groups", false);
					if (mGroupParent == null) {
						mGroupParent = new GameObject();
						mGroupParent.name = "Groups";
						Prirerex.Util.AddChildIdentity(gameObject, mGroupParent);
					}
				}
				return mGroupParent;
			}
		}

		/// <summary>
		/// In play mode it asserts the point is new, reparents it under Points unless Util.IsParent
		/// says it is already below this object, and registers it here and in wayGraph, which gives
		/// it its WayPoint.
		/// </summary>
		public void AddStageWayPoint (StageWayPoint sw) {
			if (Application.isPlaying) {
				Prirerex.Log.Assert(!stageWayPoints.Exists((_w) => _w == sw), "wはすでに追加されている");

				if (!Prirerex.Util.IsParent(gameObject, sw.gameObject)) {
					Prirerex.Util.AddChildKeepLocalParam(goPointParent, sw.gameObject);
				}

				stageWayPoints.Add(sw);
				wayGraph.AddStageWayPoint(sw);
			} else {
				if (!Prirerex.Util.IsParent(gameObject, sw.gameObject)) {
					Prirerex.Util.AddChildKeepLocalParam(goPointParent, sw.gameObject);
				}
			}
		}

		/// <summary>
		/// ClearConnection must run while the point is still in wayGraph, because removing each
		/// edge asserts that both end points are still registered there; the WayPoint is removed
		/// after.
		/// </summary>
		public void RemoveStageWayPoint (StageWayPoint sw) {
			if (Application.isPlaying) {
				if (!stageWayPoints.Exists((_w) => _w == sw)) {
					Prirerex.Log.Warning("すでに存在しない");
					return;
				}
				
				sw.ClearConnection();
				stageWayPoints.Remove(sw);
				wayGraph.RemoveStageWayPoint(sw);
			}
		}
		
		public void AddWayGroup (WayGroup g) {
			if (Application.isPlaying) {
				Prirerex.Log.Assert(!wayGroups.Exists((_g) => _g == g), "wは追加済み");
				
				wayGroups.Add(g);
			}
		}
		
		public void RemoveWayGroup (WayGroup g) {
			if (Application.isPlaying) {
				if (!wayGroups.Exists((_g) => _g == g)) {
					Prirerex.Log.Warning("wは削除済み");
					return;
				}
				
				wayGroups.Remove(g);
			}
		}
		
		/// <summary>
		/// In play mode the point is unregistered, hidden, moved and destroyed after three seconds;
		/// in the editor it is destroyed at once without unregistering.
		/// </summary>
		public void DestroyStageWayPoint(StageWayPoint sw) {
			if (Application.isPlaying) {
				if (!stageWayPoints.Exists((_w) => _w == sw)) {
					Prirerex.Log.Warning("すでに存在しない");
					return;
				}
				
				RemoveStageWayPoint(sw);
				
				sw.gameObject.SetActive(false);
				// とりあえずposition移動
				sw.transform.position = new Vector3(10000, 100000, 0);
				sw.SetDestroyReserve(3f);
			} else {
				DestroyImmediate(sw.gameObject);
			}
		}
		
		/// <summary>
		/// Same pattern for groups, but RemoveWayGroup only warns and returns when the group is
		/// already gone, and the hide and destroy still proceed.
		/// </summary>
		public void DestroyWayGroup(WayGroup g) {
			if (Application.isPlaying) {
				RemoveWayGroup(g);
				g.gameObject.SetActive(false);
				Destroy(g.gameObject, 3f);	
			} else {
				DestroyImmediate(g.gameObject);
			}
		}
		
		/// <summary>
		/// An iterator, so the assert runs when enumeration starts; each edge appears once, under
		/// the point it starts from.
		/// </summary>
		public IEnumerable<StageEdge> allStageEdges{
			get{
				Prirerex.Log.Assert(Application.isPlaying);
				
				foreach (var p in stageWayPoints) {
					foreach (var e in p.edgeList) {
						yield return e;
					}
				}
			}
		}
	}
}
