/*
 * Finds every WayPoint reachable from a start within a cost limit, Dijkstra style: the open list
 * is scanned for its cheapest point, which is reported and then expanded. Running cost and
 * distance are kept in each point's sgWork, so each search overwrites the values left by the
 * previous one.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Prirerex;

namespace ValriNex {
	/// <summary>
	/// Calculate EdgeCost after travel.
	/// 経路の開始から現在地までの移動点を管理しない.翻って、途中経過の失敗を許容する.
	/// </summary>
	public class Subgraph {
		/// <summary>
		/// 次に行く点.
		/// OpenListがContains(WayPoint)でき、LinkedListだったのでOpenを名前にいれた.
		/// </summary>
		LinkedList<WayPoint> openList;
		
		/// <summary>
		/// Containedの副作用と追加の直接演算を繰り返して使うので必要.
		/// コストの変化があった時にそれを反映させるために使う
		/// </summary>
		Dictionary<WayPoint, bool> traverseMap;
		
		public Subgraph() {
			openList = new LinkedList<WayPoint>();
			traverseMap = new Dictionary<WayPoint, bool>();
			Clear();
		}

		public void Clear () {
			openList.Clear();
			traverseMap.Clear();
		}

		/// <summary>
		/// startwからのコストを勘案してエッジまでのコスト.
		/// 絶対コストなど.つまり、エッジを越えた場合はコストが異なる場合がある.
		/// 同エッジにいる場合は、絶対値が小さい方がコストが小さい.
		/// </summary>
		/// <param name="startw">探索をスタートするWayPoint</param>
		/// <param name="limitcost">この値を超えた場合はそのWayPointからの探索は終了</param>
		/// <param name="found">コストのリミットをこえるまでみっけた場合に呼ぶ</param>
		public void Search (EdgePassInfo passinfo, WayPoint startw, float limitcost, Action<WayPoint> found) {
			Clear();
			startw.sgWork.Reset();
			traverseMap[startw] = true;
			openList.AddLast (startw);
			while(openList.Count > 0 ) {
				WayPoint currentv = PopFromOpen();
				// The popped point is the cheapest left, so once it reaches the limit all others
				// have too and the search ends. Example: edges A to B cost 2 and A to C cost 5
				// with limit 4 report A and B; C pops at 5 and stops it.
				if (currentv.sgWork.cost >= limitcost) {
					break;
				}
				if(found != null) {
					found(currentv);
				}
				foreach(Edge e in currentv.edgeList) {
					float cost = currentv.sgWork.cost + e.CalcCost(passinfo);
					float distance = currentv.sgWork.distance + e.magnitude;
					WayPoint targetv = e.w2;
					// A point already seen only gets a lower cost and distance; it is not queued
					// again, even if it was already popped.
					if (traverseMap.ContainsKey(targetv)) {
						if(targetv.sgWork.cost > cost) {
							targetv.sgWork.cost = cost;
							targetv.sgWork.distance = distance;
						}
					} else {
						targetv.sgWork.Reset();
						targetv.sgWork.cost = cost;
						targetv.sgWork.distance = distance;
						openList.AddLast(targetv);
						traverseMap[targetv] = true;
					}
				}
			}
		}
		
		WayPoint PopFromOpen() {
			WayPoint v = null;
			foreach(WayPoint _v in openList) {
				// Linear scan; the strict less-than keeps the earliest-added point on ties. The
				// caller guarantees the list is not empty.
				if(v == null || _v.sgWork.cost < v.sgWork.cost) {
					v = _v;
				}
			}
			openList.Remove(v);
			return v;
		}

		public class WayPointWork {
			/// <summary>
			/// コストをoverしたか判定する目的
			/// </summary>
			public float cost;
			
			/// <summary>
			/// 移動距離制限に使う
			/// </summary>
			public float distance;
			
			public WayPointWork() {}
			
			public void Reset () {
				cost = 0f;
				distance = 0f;
			}

		}
		
	}
}
