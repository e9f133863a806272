/*
 * Records the waypoints reachable from a pin waypoint within a cost limit, with one Info per
 * waypoint holding its cost and distance from the pin plus weight fields. Search clears everything
 * and lets the subgraph search call back for each visited waypoint. Each callback takes a pooled
 * Info through PullInfo; the pool only grows, and only the first Count entries are live.
 * FigureNeighborhoodGizmo is a single shared MonoBehaviour that, while given a neighborhood,
 * refreshes ten times a second. It places one bar per live Info at the waypoint's x position and
 * shows the field chosen by paramType.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

using Prirerex;

namespace ValriNex.AI2 {

	/// <summary>
	/// フィギュアの周辺の状況 
	/// </summary>
	public class FigureNeighborhood : IEnumerable<FigureNeighborhood.Info>
	{
		/// <summary>
		/// Maps each live waypoint to its Info. ClearInfo empties this map, while the Info objects
		/// stay in infoList for reuse.
		/// </summary>
		Dictionary<WayPoint, Info> infoMap;
		List<Info> infoList;
		/// <summary>
		/// Number of infoList entries in use; entries past this count keep stale data from earlier
		/// searches.
		/// </summary>
		int useInfoCount;

		Subgraph subGraph;

		public class Info
		{
			/// <summary>
			/// 静的経路探索状況:FigureNeighborhood.Searchで生成されたときのコスト
			/// </summary>
			public float fromPinCost;
			public float fromPinDistance;

			public float approachValue;

			/// <summary>
			/// 静的コスト:敵が近かったりして危ないかどうか
			/// </summary>
			public float enemyWeight;

			public float crashItemWeight;

			/// <summary>
			/// 対応するウェイポイント
			/// </summary>
			public WayPoint wayPoint;

			public Info()
			{
			}

			public void Reset()
			{
				fromPinCost = 0.0f;
				fromPinDistance = 0.0f;
				wayPoint = null;
				enemyWeight = 0.0f;
				crashItemWeight = 0.0f;
			}
		}

		public FigureNeighborhood()
		{
			infoList = new List<Info>();
			infoMap = new Dictionary<WayPoint, Info>();
			useInfoCount = 0;
			subGraph = new Subgraph();
		}

		IEnumerator<Info> IEnumerable<Info>.GetEnumerator()
		{
			return infos.GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return infos.GetEnumerator();
		}

		public void Search(EdgePassInfo passinfo, WayPoint pin, float limitcost)
		{
			Clear();

			// With no pin, the neighborhood stays empty: Count is 0 and startWayPoint is null.
			if(pin == null) return;

			startWayPoint = pin;

			subGraph.Search(passinfo, pin, limitcost, (_w) => {
				var info = PullInfo(_w);
				info.fromPinCost = _w.sgWork.cost;
				info.fromPinDistance = _w.sgWork.distance;
				info.wayPoint = _w;
			});
		}

		public WayPoint startWayPoint { get; private set; }

		public void Clear()
		{
			ClearInfo();
			startWayPoint = null;
			subGraph.Clear();
		}

		public int Count { get { return useInfoCount; } }

		public Info this[int n] {
			get {
				Prirerex.Log.Assert(n >= 0 && n < useInfoCount);
				return infoList[n];
			}
		}

		public Info GetInfo(WayPoint w)
		{
			if(w == null) return null;
			Info info;
			if(infoMap.TryGetValue(w, out info)) {
				return info;
			}
			return null;
		}

		public bool Contains(WayPoint w)
		{
			if(w == null) {
				Prirerex.Log.Warning("w is null");
				return false;
			}
			return infoMap.ContainsKey(w);
		}

		/// <summary>
		/// Example: with 3 pooled Infos after ClearInfo, the first pull reuses infoList[0] and the
		/// fourth pull appends a new Info. Reset clears the old values before the map entry points
		/// at the Info.
		/// </summary>
		public Info PullInfo(WayPoint _w)
		{
			useInfoCount++;
			Info info;
			if(useInfoCount <= infoList.Count) {
				info = infoList[useInfoCount - 1];
			} else {
				info = new Info();
				infoList.Add(info);
			}
			info.Reset();
			infoMap[_w] = info;
			return info;
		}

		public void ClearInfo()
		{
			infoMap.Clear();
			useInfoCount = 0;
		}

		/// <summary>
		/// Filters lazily by index, so an enumeration uses Count at the time it runs, not at the
		/// time this property was read.
		/// </summary>
		IEnumerable<Info> infos { get {
				var v = infoList.Where((_info, _index) => {
					return _index < useInfoCount;
				});
				return v;
			} }
	}

	/// <summary>
	/// FigureNeighborhoodのびじゅあるデータなの
	/// </summary>
	public class FigureNeighborhoodGizmo : MonoBehaviour
	{

		public enum ParamType : int
		{
			ApproachValue,
			EnemyWeight,
			CrashItemWeight,
			FromPinCost,
			FromPinDistance
		}
		static FigureNeighborhoodGizmo instance;
		RepeatTimerSecond repeatTimer;
		List<Bar> barList;
		Prirerex.LabelGUI labelGUI;

		void Awake()
		{
			labelGUI = gameObject.AddComponent<Prirerex.LabelGUI>();
			labelGUI.pivot = Prirerex.LabelGUI.Pivot.RightBottom;
			labelGUI.text = string.Empty;
			labelGUI.enabled = false;

			instance = this;
			barList = new List<Bar>();
			repeatTimer = new RepeatTimerSecond();
			paramType = ParamType.ApproachValue;
		}

		public ParamType paramType { get; set; }

		public FigureNeighborhood figureNeighborhood { get; private set; }

		public string labelText { get { return labelGUI.text; } set { labelGUI.text = value; } }

		public void SetFigureNeighborhood(FigureNeighborhood neighborhood)
		{
			Clear();

			if(neighborhood != null) {
				labelGUI.enabled = true;
				figureNeighborhood = neighborhood;
				// 1 / UpdatePerSec gives 0.1 s, the same period as AIWork's refresh.
				repeatTimer.Start(1.0f / AIWork.UpdatePerSec, OnRepeat);
			}
		}

		public void Clear()
		{
			labelGUI.enabled = false;
			repeatTimer.Clear();

			figureNeighborhood = null;

			foreach(var b in barList) b.gameObject.SetActive(false);
		}

		/// <summary>
		/// Bars are lined up along x at y 0 and z -2, so only the waypoint's x position is kept.
		/// </summary>
		void OnRepeat(int n)
		{
			UpdateBarList();

			for(int i = 0; i < figureNeighborhood.Count; ++i) {
				var info = figureNeighborhood[i];
				var bar = barList[i];

				Vector3 barPos = info.wayPoint.position;

				barPos.y = 0.0f;
				barPos.z = -2.0f;
				bar.transform.position = barPos;
				bar.value = GetInfoValue(info);
			}
		}

		void UpdateBarList()
		{
			// When the count is unchanged, bar names are left as they were, even if the waypoints
			// differ.
			if(barList.Count == figureNeighborhood.Count) return;

			var count = figureNeighborhood.Count;

			if(barList.Count < count) {
				for(int i = 0, iend = (figureNeighborhood.Count - barList.Count); i < iend; ++i) {
					var go = new GameObject();
					Prirerex.Util.AddChildIdentity(gameObject, go);
					barList.Add(go.AddComponent<Bar>());
				}
			}

			for(int i = 0; i < count; ++i) {
				barList[i].gameObject.SetActive(true);
				barList[i].gameObject.name = figureNeighborhood[i].wayPoint.name;
			}
			for(int i = count; i < barList.Count; ++i) {
				barList[i].gameObject.SetActive(false);
			}
		}

		float GetInfoValue(FigureNeighborhood.Info info)
		{
			switch(paramType) {
			case FigureNeighborhoodGizmo.ParamType.ApproachValue:
				return info.approachValue;
			case FigureNeighborhoodGizmo.ParamType.EnemyWeight:
				return info.enemyWeight;
			case FigureNeighborhoodGizmo.ParamType.CrashItemWeight:
				return info.crashItemWeight;
			case FigureNeighborhoodGizmo.ParamType.FromPinCost:
				return info.fromPinCost;
			case FigureNeighborhoodGizmo.ParamType.FromPinDistance:
				return info.fromPinDistance;
			default:
				Prirerex.Log.Error("不明なタイプ paramType:{0}", paramType);
				break;
			}
			return 0.0f;
		}

		/// <summary>
		/// AddComponent runs Awake, which stores the new component in instance, so later calls
		/// return that same component.
		/// </summary>
		public static FigureNeighborhoodGizmo Get()
		{
			if(instance != null) return instance;
			var go = new GameObject();
			var gz = go.AddComponent<FigureNeighborhoodGizmo>();
			go.name = typeof(FigureNeighborhoodGizmo).Name;
			return gz;
		}
	}

}
