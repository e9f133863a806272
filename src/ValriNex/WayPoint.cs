/*
 * Defines a node of a directed way graph. Each point keeps the points it links to (nextPoints,
 * with one Edge each in edgeList) and the points linking to it (referencePoints). AddNextPoint and
 * RemoveNextPoint update both ends, so the two lists mirror each other. UpdateHitFigureWhereType
 * reads outgoing and incoming edge types to classify the point as a wall middle, wall foot, wall
 * top, ground, jump or vine point, sets which terrain figure checks apply, and records a debug
 * label. Each point also gets a serial name and a 64-bit hash from a seeded random generator.
 */
using UnityEngine;
using System.Collections.Generic;
using Prirerex;

namespace ValriNex
{
	public class WayPoint
	{

		// 隣接ポイント
		public List<WayPoint> nextPoints { get; private set; }

		// 自分を参照しているポイント
		private List<WayPoint> referencePoints;

		//----

		public EdgeList edgeList { get; private set; }

		//----

		// ユニークな名前
		public string name { get; private set; }
		/// <summary>
		/// Shared by every instance and never reset, so names run W1, W2, ... across all points
		/// made in a run.
		/// </summary>
		private static int wayPointSerial = 0;

		//----

		private WayPointPosition wayPointPosition;

		//------------------------
		// コンストラクタ

		public WayPoint(WayPointPosition pos)
		{
			wayPointSerial ++;

			// Next() returns a non-negative int, so the upper and lower halves each leave their
			// top bit at zero.
			ulong upperHash = (ulong)randForLongHash.Next() << 32;
			ulong lowerHash = (ulong)randForLongHash.Next();
			longHash = upperHash | lowerHash;

			name = "W" + wayPointSerial.ToString();

			nextPoints = new List<WayPoint>();
			referencePoints = new List<WayPoint>();
			edgeList = new EdgeList();

			wayPointPosition = pos;

            sgWork = new Subgraph.WayPointWork();

			gizmoLabelIcon = IconManager.LabelIcon.Teal;

			hitFigureWhereType = new bool[6]; // FigureWhereType の数と同じサイズにしておくこと
		}

		//------------------------
		// 地形ごとの図形判定をするか
		public bool HitFigureWhereType(FigureWhereType place)
		{
			// The enum value is used as an index, so any value of 6 or above would throw.
			return hitFigureWhereType [(int)place];
		}

		//----
		private void SetHitFigureWhereType(FigureWhereType type, bool flg)
		{
			hitFigureWhereType [(int)type] = flg;
		}

		//----

		// タイプ
		private bool[] hitFigureWhereType;// 地形ごとの図形判定するかどうか

		public string debugPointTypeDescription { get; private set; }

		public float debugValue { get; set; }

		//------------------------
		// 位置情報

		public Vector2 position { get { return wayPointPosition.position; } }

		//------------------------
		
		
		public ulong longHash { get; private set; }
		/// <summary>
		/// Seed 0 makes the hash sequence repeat from run to run when points are created in the
		/// same order.
		/// </summary>
		private static System.Random randForLongHash = new System.Random(0);

		//------------------------
		// ポイントを追加

		public void AddNextPoint (WayPoint w, EdgeAttribute edgeattr)
		{
			Prirerex.Log.Assert(w != null, "waypoint is null");
			
			// A duplicate link only logs a warning; no edge or back-reference is added.
			if (nextPoints.Exists (_p => _p == w)) {
				Prirerex.Log.Warning ("waypointはすでに追加済み");
				return;
			}

			nextPoints.Add (w);
			// Keeps referencePoints on the target in step with nextPoints here.
			w.AddReferencePoint (this);

			edgeList.Add (new Edge (this, w, edgeattr));
		}

		//----

		// ポイントを削除

		public void RemoveNextPoint (WayPoint w)
		{
			Prirerex.Log.Assert(w != null, "waypoint is null");
			
			if (!nextPoints.Exists (_w => _w == w)) {
				Prirerex.Log.Warning ("すでに削除済み");
				return;
			}

			nextPoints.Remove (w);
			w.RemoveReferencePoint (this);

			// The edge is found by its endpoints, so link and edge are removed together.
			edgeList.Remove (edgeList.GetEdge (this, w));
		}

		//----

		// ポイントを削除

		public void Clear()
		{
			// Each RemoveNextPoint shrinks nextPoints, so the loop always takes index 0; the
			// incoming loop relies on the other point's RemoveNextPoint calling back into
			// RemoveReferencePoint to shrink referencePoints.
			while (nextPoints.Count > 0) {
				RemoveNextPoint (nextPoints [0]);
			}
			while (referencePoints.Count > 0) {
				referencePoints [0].RemoveNextPoint (this);
			}
			for (int i = 0; i < hitFigureWhereType.Length; i++)
				hitFigureWhereType [i] = false;
		}

		//----

		// ポイント情報更新

		public void UpdateHitFigureWhereType () {

			// All flags are cleared first, so only the branch chosen below decides them.
			for (int i = 0; i < hitFigureWhereType.Length; i++)
				SetHitFigureWhereType ((FigureWhereType)i, false);

			// One flag per edge type, indexed by the enum value up to EdgeType.End.
			bool[] go = new bool[(int)EdgeType.End];
			// 出ていくエッジのタイプ
			foreach (Edge edge in edgeList) {
				go [(int)edge.edgeAttribute.edgeType] = true;
			}

			bool[] come = new bool[(int)EdgeType.End];
			// 来ているエッジのタイプ
			foreach (WayPoint refp in referencePoints) {
				foreach (Edge edge in refp.edgeList) {
					if (edge.w2 == this)
						come [(int)edge.edgeAttribute.edgeType] = true;
				}
			}

			//	//	//	//	//	//

			// エッジ上

			if (go [(int)EdgeType.ClingUp] && come [(int)EdgeType.ClingUp]) {
				SetHitFigureWhereType (FigureWhereType.Wall, true);
				SetHitFigureWhereType (FigureWhereType.Water, true);
                debugPointTypeDescription = "壁の中腹1";
			} else if (go [(int)EdgeType.ClingDown] && come [(int)EdgeType.ClingDown]) {
				SetHitFigureWhereType (FigureWhereType.Wall, true);
				SetHitFigureWhereType (FigureWhereType.Water, true);
                debugPointTypeDescription = "壁の中腹2";
			} else if (go [(int)EdgeType.ClingDown] && go [(int)EdgeType.ClingUp]) {
				SetHitFigureWhereType (FigureWhereType.Wall, true);
				SetHitFigureWhereType (FigureWhereType.Water, true);
                debugPointTypeDescription = "壁の中腹3";
			}

			//	//	//	//	//	//

			// 出て行く

			else if (go [(int)EdgeType.ClingUp]) {
				SetHitFigureWhereType (FigureWhereType.Ground, true);
				SetHitFigureWhereType (FigureWhereType.Water, true);
				SetHitFigureWhereType (FigureWhereType.Wall, true);
                debugPointTypeDescription = "壁のふもと";
			} else if (go [(int)EdgeType.ClingDown] || come [(int)EdgeType.ClingUp]) {
				SetHitFigureWhereType (FigureWhereType.Wall, true);
                debugPointTypeDescription = "壁の頂上";
			} else if (go [(int)EdgeType.Walk] || come [(int)EdgeType.Walk]) {
				SetHitFigureWhereType (FigureWhereType.Ground, true);
				SetHitFigureWhereType (FigureWhereType.Water, true);
                debugPointTypeDescription = "地面";
			} else if (go [(int)EdgeType.Jump] || go [(int)EdgeType.Jump2ndAndAfter]) {
				SetHitFigureWhereType (FigureWhereType.Air, true);
                debugPointTypeDescription = "ジャンプ";
			} else if (go [(int)EdgeType.SuspendStart]) {
				SetHitFigureWhereType (FigureWhereType.Hang, true);
                debugPointTypeDescription = "ツタ";
			} else if (go [(int)EdgeType.SuspendClimbDown]) {
                debugPointTypeDescription = "ツタ降り";
			}

			//	//	//	//	//	//

			// 想定なし

			else if (System.Array.IndexOf (go, true) < 0 && System.Array.IndexOf (come, true) < 0) {// エッジ抜きのポイントは不要だが、ある時もあるから まあスルーしとく
                debugPointTypeDescription = "不明1";
				Log.Warning("おそらく不要な点 name:{0}", name);
			}
			else {
                debugPointTypeDescription = "不明2";
				Log.Warning("不明なタイプ name:{0}", name);
			}
		}

		//----
		
		public Prirerex.IconManager.LabelIcon gizmoLabelIcon { get; set; }

        public Subgraph.WayPointWork sgWork { get; private set; }

        //================================================
        // 調査用
        //================================================

        // レイキャスト。隣接リストの中にはレイキャストを受けないノードも含まれている
        public bool Raycast (WayPoint other,  int layermask) {

			// A point never raycasts to itself.
			if (this == other) {
				return false;
			}

			Vector2 dir = other.position - position;
			// The ray runs from this point toward the other, limited to their distance; converting
			// the hit to bool gives true when something in the layer mask was hit.
			RaycastHit2D rch = Physics2D.Raycast (position, dir, dir.magnitude, layermask);

			return (bool)rch;
		}

		//================================================
		// バレない関数
		//================================================
		
		private void AddReferencePoint (WayPoint w)
		{
			if (referencePoints.Exists (_w => _w == w)) {
				Prirerex.Log.Warning ("すでに追加済み");
				return;
			}
			
			referencePoints.Add (w);
		}
		
		private void RemoveReferencePoint (WayPoint w)
		{
			if (!referencePoints.Exists (_w => _w == w)) {
				Prirerex.Log.Warning ("すでに削除済み");
				return;
			}
			
			referencePoints.Remove (w);
		}

		//================================================
		// Util
		//================================================

		public override string ToString ()
		{
			return string.Format ("[{0}]", this.name);
		}
	}

}
