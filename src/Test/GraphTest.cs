/*
 * Way graph test. Connect builds the stage graph, keeps its WayGraph and adds a gizmo to show it.
 * AStar searches from waypoint P1 to P7 with every edge passable and marks the resulting points
 * blue. Reset marks every point in the graph green.
 */
using UnityEngine;

using Prirerex;
using ValriNex;

namespace Test
{
	public class GraphTest : MonoBehaviour 
	{
		private DebugGUI 					debugGUI;
		private StageWayGraph 				stageWayGraph;
		private WayGraph					wayGraph;
		
		public float subgraphLimit = 10.0f;

		/// <summary>
		/// アウェイク
		/// </summary>
		void Awake()
		{
			this.stageWayGraph  = Util.FindAndGetComponent<StageWayGraph>(gameObject, "StageWayGraph", true);

			this.debugGUI = gameObject.AddComponent<DebugGUI>();

			this.debugGUI.AddButton("Connect", () => {
				this.stageWayGraph.Connect();
				this.wayGraph = this.stageWayGraph.wayGraph;
				// A new WayGraphGizmo is added on each Connect press.
				WayGraphGizmo gizmo = gameObject.AddComponent<WayGraphGizmo>();
				gizmo.ShowStart(this.wayGraph);
			});

			this.debugGUI.AddButton("AStar", () => {
				EdgePassInfo edgePassInfo = new EdgePassInfo().SetAllEdgePass();
				AStarAlgorithm2 aStarAlgorithm2 = new AStarAlgorithm2();
				AStarResult2 result = aStarAlgorithm2.Search(edgePassInfo, this.GetStageWayPoint("P1").wayPoint, this.GetStageWayPoint("P7").wayPoint);
				result.wayPointList.SetGizmoLabelIcon(Prirerex.IconManager.LabelIcon.Blue);
			});
			
			this.debugGUI.AddButton("Reset", () => {
				this.stageWayGraph.wayGraph.wayPointList.SetGizmoLabelIcon(Prirerex.IconManager.LabelIcon.Green);
			});
		}
		
		/// <summary>
		/// WayPoint取得
		/// </summary>
		/// <returns>WayPoint</returns>
		private StageWayPoint GetStageWayPoint(string s)
		{
			// Looks up the StageWayPoint on the child with the given name under this object.
			return Util.FindAndGetComponent<StageWayPoint>(gameObject, s, true);
		}
	}
}
