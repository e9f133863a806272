/*
 * Turns stage points and edges into runtime WayPoints. Each StageWayPoint gets one WayPoint, and
 * each connected pair of stage points gets a WayPointPair whose extra points join wayPointList.
 * Pairs are keyed by the XOR of both points' longHash, so the two directions between A and B share
 * one pair, created on the first edge and removed once it stops reporting isConnected. Each point
 * added or removed here raises the matching event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ValriNex{
	/// <summary>
	/// すてーじからの情報でEdgeをつくる
	/// </summary>
	public class WayGraph {
		/// <summary>
		/// 計算用
		/// </summary>
		Dictionary<ulong, WayPointPair> wayPointPairMap;
		
		
		/// <summary>
		/// StageWayPointの参照渡し用
		/// </summary>
		List<StageWayPoint> stageWayPoints;
		
		StageEdgeList stageEdgeList;
		

		public WayGraph() {
			wayPointList = new WayPointList();
			
			stageWayPoints = new List<StageWayPoint>();
			wayPointPairMap = new Dictionary<ulong, WayPointPair>();
			stageEdgeList = new StageEdgeList();
		}
		
		public void Clear () {
			// Edges go first because RemoveStageEdge asserts both end points are still registered;
			// the asserts then expect every pair and point to be gone.
			while(stageEdgeList.Count > 0) {
				RemoveStageEdge(stageEdgeList[0]);
			}
			while (stageWayPoints.Count > 0) {
				RemoveStageWayPoint(stageWayPoints[0]);
			}
			
			Prirerex.Log.Assert(wayPointPairMap.Count == 0);
			Prirerex.Log.Assert(wayPointList.Count == 0);

		}
		
		public void AddStageWayPoint (StageWayPoint sw) {
			Prirerex.Log.Assert(!stageWayPoints.Contains(sw), "sw:\"{0}\"はすでに追加されている", sw.name);
			// The new WayPoint is stored on the stage point, which RemoveStageWayPoint later reads
			// back.
			var w = new WayPoint(new PositionOnStageWayPoint(sw));
			
			stageWayPoints.Add(sw);
			wayPointList.Add(w);
			sw.SetWayPoint(w);

			InvokeOnWayPointAdded(w);
		}
		
		public void RemoveStageWayPoint (StageWayPoint sw) {
			bool contained = true;
			Prirerex.Log.Assert(stageWayPoints.Contains(sw) == contained, "sw:\"{0}\"はすでに追加されていない", sw.name);

			var w = sw.wayPoint;
			stageWayPoints.Remove(sw);
			wayPointList.Remove(w);
			sw.ClearWayPoint();
			
			InvokeOnWayPointRemoved(w);
		}
		
		public WayPointList wayPointList {get; private set;}
		
		public bool ContainsStageWayPoint (StageWayPoint sw) {
			return stageWayPoints.Contains (sw);
		}
		
		public void AddStageEdge (StageEdge se) {
			Prirerex.Log.Assert(ContainsStageWayPoint(se.sw1), "se.w1:{0}", se.sw1.name);
			Prirerex.Log.Assert(ContainsStageWayPoint(se.sw2), "se.w2:{0}", se.sw2.name);
			Prirerex.Log.Assert(!stageEdgeList.Exists(se));
			
			var w1 = se.sw1.wayPoint;
			var w2 = se.sw2.wayPoint;
			// XOR is symmetric, so the edge A to B and the edge B to A give the same key.
			ulong hash =  w1.longHash ^ w2.longHash;
			
			WayPointPair pair;
			if (!wayPointPairMap.TryGetValue(hash, out pair)) {
				pair = new WayPointPair(w1, w2);
				foreach (var p in pair.points) {
					wayPointList.Add(p);
					InvokeOnWayPointAdded(p);
				}
				
				wayPointPairMap[hash] = pair;
			}
			
			// Connect runs for every edge, including the second direction of an existing pair,
			// with that edge's own attribute.
			pair.Connect(w1, w2, se.edgeAttribute);
			stageEdgeList.Add(se);
		}
		
		public void RemoveStageEdge (StageEdge se) {
			Prirerex.Log.Assert(ContainsStageWayPoint(se.sw1), "se.w1:{0}", se.sw1.name);
			Prirerex.Log.Assert(ContainsStageWayPoint(se.sw2), "se.w2:{0}", se.sw2.name);
			Prirerex.Log.Assert(stageEdgeList.Exists(se));
			
			var w1 = se.sw1.wayPoint;
			var w2 = se.sw2.wayPoint;
			ulong hash = w1.longHash ^ w2.longHash;
			
			Prirerex.Log.Assert(wayPointPairMap.ContainsKey(hash));
			
			var pair = wayPointPairMap[hash];
			pair.Disconnect(w1, w2);
			
			// The pair's points leave the list only after its last edge is disconnected.
			if (!pair.isConnected) {
				wayPointPairMap.Remove(hash);
				
				foreach (var p in pair.points) {
					wayPointList.Remove(p);
					InvokeOnWayPointRemoved(p);
				}
			}
			stageEdgeList.Remove(se);
		}
		
		/// <summary>
		/// stage edgeのwhere typeを変更した時に呼ぶこと
		/// </summary>
		/// <param name="se">Se.</param>
		public void UpdateWhereTypeStageEdge (StageEdge se) {
			Prirerex.Log.Assert(stageEdgeList.Exists(se));
			
			var w1 = se.sw1.wayPoint;
			var w2 = se.sw2.wayPoint;
			ulong hash = w1.longHash ^ w2.longHash;
			
			w1.UpdateHitFigureWhereType();
			w2.UpdateHitFigureWhereType();
			
			// Indexing throws if the edge's pair is missing, so this works only for an edge still
			// registered.
			var pair = wayPointPairMap[hash];
			foreach (var p in pair.points) {
				p.UpdateHitFigureWhereType();
			}
		}

		public event Action<WayPoint> onWayPointAdded;
		public event Action<WayPoint> onWayPointRemoved;
		
		/// <summary>
		/// Raised for both stage points and pair points, so listeners see every entry of
		/// wayPointList.
		/// </summary>
		void InvokeOnWayPointAdded(WayPoint w) {
			if (onWayPointAdded != null) { onWayPointAdded(w); }
		}
		
		void InvokeOnWayPointRemoved(WayPoint w) {
			if (onWayPointRemoved != null) { onWayPointRemoved(w); }
		}

	}
}
