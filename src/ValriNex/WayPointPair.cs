/*
 * Links two waypoints both ways through intermediate waypoints spaced along the straight line
 * between them. The constructor creates the intermediate points once. Connect and Disconnect then
 * add or remove next-point links along the chain, in the direction given by their argument order.
 * Each direction's connected state is tracked separately, and isConnected reports either.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ValriNex {
	/// <summary>
	/// 往復2つのWayPointのセット
	/// </summary>
	public class WayPointPair {
		/// <summary>
		/// 何ユニット敵を進行させるごとに分割グラフノードを配置するかの間隔
		/// </summary>
		private const float SplitInterval = 1.0f;

		private Dir enumrateDir;

		private bool forwardConnected;
		private bool reverseConnected;

		public WayPointPair(WayPoint t1, WayPoint t2) {
			points = new List<WayPoint>();

			w1 = t1;
			w2 = t2;

			forwardConnected = false;
			reverseConnected = false;

			float dist = (t1.position - t2.position).magnitude;

			// Places one intermediate point per whole SplitInterval of distance, spaced evenly. A
			// distance of 3.5 gives 3 points at 0.25, 0.5 and 0.75. A distance under 1 gives none,
			// so the ends link directly.
			int partition = (int)(dist / SplitInterval);

			if (partition > 0) {
				float x = 1.0f / (partition + 1);
				float xt = x;

				for (int i = 0; i < partition; i++) {
					PositionOnWayPointPair pair = new PositionOnWayPointPair(w1, w2, xt);
					points.Add(new WayPoint(pair));
					xt += x;
				}
			}
		}

		public void Connect(WayPoint t1, WayPoint t2, EdgeAttribute attr) {
			SetDir(t1, t2);

			// Walks points.Count+1 links, from the first given endpoint through every intermediate
			// point to the other.
			for (int i = 0; i < points.Count + 1; i++) {
				At(i).AddNextPoint(At(i + 1), attr);
			}

			if (enumrateDir == Dir.Forward) {
				forwardConnected = true;
			}
			else {
				reverseConnected = true;
			}
		}

		public void Disconnect(WayPoint t1, WayPoint t2) {
			SetDir(t1, t2);

			for (int i = 0; i < points.Count + 1; i++) {
				At(i).RemoveNextPoint(At(i + 1));
			}

			if (enumrateDir == Dir.Forward) {
				forwardConnected = false;
			}
			else {
				reverseConnected = false;
			}
		}

		/// <summary>
		/// The arguments must be this pair's endpoints in either order. Otherwise an error is
		/// logged and the previous direction is kept.
		/// </summary>
		private void SetDir(WayPoint t1, WayPoint t2) {
			if (w1 == t1 && w2 == t2) {
				enumrateDir = Dir.Forward;
			}
			else if (w1 == t2 && w2 == t1) {
				enumrateDir = Dir.Reverse;
			}
			else {
				Prirerex.Log.Error();
			}
		}

		/// <summary>
		/// Index 0 and Count+1 are the endpoints. In reverse, index 1 maps to points[Count−1], the
		/// intermediate point nearest w2.
		/// </summary>
		private WayPoint At(int index) {
			if (enumrateDir == Dir.Forward) {
				if (index == 0) return w1;
				if (index == points.Count + 1) return w2;
				return points[index - 1];
			}
			else {
				if (index == 0) return w2;
				if (index == points.Count + 1) return w1;
				return points[(points.Count) - (index)];
			}
		}

		private enum Dir {
			Forward,
			Reverse,
		}

		/// <summary>
		/// 中継ポイント(敵同士が譲り合うのポイント群)
		/// </summary>
		public List<WayPoint> points { get; private set; }

		public WayPoint w1 { get; private set; }
		public WayPoint w2 { get; private set; }

		/// <summary>
		/// 接続状態の取得
		/// </summary>
		/// <value><c>true</c> if is connect; otherwise, <c>false</c>.</value>
		public bool isConnected { get { return forwardConnected || reverseConnected; } }
	}
}
