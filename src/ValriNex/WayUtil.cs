using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Prirerex;

namespace ValriNex {
	public static class WayUtil {
		/// <summary>
		/// 当たり半径の初期値
		/// </summary>
		public const float FigureCircleRadius = 1.0f;

		/// <summary>
		/// 無限とみなす距離
		/// </summary>
		public static float Infinite = 1000000.0f;

		public static StageWayPoint MakeStageWayPoint(GameObject parent) {
			GameObject obj = new GameObject();
			Util.AddChildIdentity(parent, obj);
			obj.name = ActionUtil.GetUnusedName(parent, "P");
			return obj.AddComponent<StageWayPoint>();
		}

		/// <summary>
		/// 無限か
		/// </summary>
		/// <returns><c>true</c>, if infinite was ised, <c>false</c> otherwise.</returns>
		/// <param name="dist">Dist.</param>
		public static bool IsInfinite(float dist) {
			// Distances at or above Infinite count as unreachable. Callers should use this check
			// rather than comparing against an exact value.
			return dist >= Infinite;
		}

		/// <summary>
		/// dirと(p2 - p1)の内積を取る
		/// 
		/// 戻り値は(p2 - p1)のdir方向成分の長さ
		/// 値が正なのはp2がp1よりdir側にあることを示す
		/// </summary>
		/// <param name="dir">Dir.</param>
		/// <param name="p1">P1.</param>
		/// <param name="p2">P2.</param>
		public static float DirectionDistance(Vector2 dir, Vector2 p1, Vector2 p2) {
			// Only dir is normalized, so the result is in world units. A zero dir gives zero.
			return Vector2.Dot(dir.normalized, p2 - p1);
		}

		/// <summary>
		/// 分割点を取得する
		/// </summary>
		/// <returns>The position.</returns>
		/// <param name="p1">P1.</param>
		/// <param name="p2">P2.</param>
		/// <param name="theta">Theta.</param>
		public static Vector2 ThetaPosition(Vector2 p1, Vector2 p2, float theta) {
			// theta 0 gives p1 and theta 1 gives p2. The value is not clamped, so theta outside
			// 0..1 extrapolates past the ends.
			return p1 + (p2 - p1) * theta;
		}

		/// <summary>
		/// Wayの間にEdgeを作りアトリビュートを登録し、グループにアサインする
		/// </summary>
		public static bool SetEdgeTypeAndGroup(WayGroup group, StageWayPoint w1, StageWayPoint w2, EdgeType type) {
			// This only works on an edge that already exists. It returns false and changes nothing
			// when w1 and w2 are not linked.
			StageEdge edge = w1.GetEdge(w2, false);
			if (edge == null) return false;
			
			edge.edgeAttribute.edgeType = type;
			edge.edgeAttribute.RegistGroup(group);
			return true;
		}

		/// <summary>
		/// WayPointをpに近い順に並び替えて返す
		/// </summary>
		/// <returns>The way points.</returns>
		/// <param name="pparent">Parent.</param>
		/// <param name="p">P.</param>
		public static IEnumerable<StageWayPoint> NearWayPoints(StageWayGraph pparent, Vector2 p) {
			// Sorting by squared distance gives the same order as by distance and skips the square
			// root. The query is lazy, so it is evaluated each time it is enumerated.
			return pparent.stageWayPoints
				.OrderBy(_w => (_w.position - p).sqrMagnitude);
		}

		/// <summary>
		/// Figureに触れているピンのリストを返却する
		/// </summary>
		/// <returns>The touch pins from edges.</returns>
		/// <param name="figure">Figure.</param>
		/// <param name="edges">Edges.</param>
		/// <param name="attribute">Attribute.</param>
		public static List<WayPin> FigureTouchPinsFromEdges(Figure figure, IEnumerable<StageEdge> edges, bool attribute) {
			List<WayPin> pins = new List<WayPin>();

			foreach(StageEdge edge in edges) {
				WayPin pin = FigureTouchEdgePin(figure, edge, attribute);
				if (pin != null) {
					pins.Add(pin);
				}
			}

			return pins;
		}


		/// <summary>
		/// Figureに触れている最後のピンを返却する
		/// </summary>
		/// <returns>The last touch pin from edges.</returns>
		/// <param name="figure">Figure.</param>
		/// <param name="edges">Edges.</param>
		/// <param name="attribute">If set to <c>true</c> attribute.</param>
		public static WayPin FigureLastTouchPinFromEdges(Figure figure, StageEdgeList edges, bool attribute) {
			// Scans from the end, so it returns the touching edge with the highest index.
			for (int i = edges.Count - 1; i >= 0; i--) {
				WayPin pin = FigureTouchEdgePin(figure, edges[i], attribute);
				if (pin != null) return pin;
			}

			return null;
		}

		/// <summary>
		/// FigureがEdgeに触れているかどうかを返却する
		/// </summary>
		public static bool IsFigureTouchEdge(Figure figure, StageEdge edge, bool attribute) {
			// When attribute is true, the figure's current attitude filters the edge before the
			// geometric test. This check must stay the same as the one in FigureTouchEdgePin.
			if (attribute &&
				!figure.figureActionController.currentAttitude.IsHitEdge(edge)) {
					return false;
			}

			return edge.IntersectCircle(figure.pinsTransform.position, FigureCircleRadius);
		}

		/// <summary>
		/// FigureがEdgeに触れているならその場所を返却する
		/// なおかつattributeが有効ならば姿勢による衝突も判定する
		/// </summary>
		/// <returns>Pinかnull</returns>
		public static WayPin FigureTouchEdgePin(Figure figure, StageEdge edge, bool attribute) {
			if (attribute &&
				!figure.figureActionController.currentAttitude.IsHitEdge(edge)) {
					return null;
			}
			
			float theta;
			// theta is the position of the touch along the edge and becomes the pin location.
			if (!edge.IntersectCircle(figure.pinsTransform.position, FigureCircleRadius, out theta)) {
				return null;
			}

			return new WayPin(edge, theta);
		}
	}
}
