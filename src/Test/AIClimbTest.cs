/*
 * Drives an AI.AIClimb action from debug buttons. Move and Rev Move run an A* search over the
 * fighter's edgePassInfo between the waypoints named in pName1 and pName2, in either direction.
 * Each then takes the first edge of the path and starts a climb along it, and Clear stops the
 * climb.
 */
using ValriNex;
using AI = ValriNex.AI2;

namespace Test {
	public class AIClimbTest : TestCmp<AITestStage> {
		AI.AIClimb aiClimb;

		public string pName1 = "P2";
		public string pName2 = "P3";

		public AIClimbTest ()
		{
		}

		public override void MainReady() {
			aiClimb = new AI.AIClimb(m.aiWork);
			m.debugGUI.AddLabel("AIClimbTest");
			m.debugGUI.AddButton("Move", () => {
				var edge = FindEdge(pName1, pName2);
				if(edge == null) {
					return;
				}
				aiClimb.Clear();
				aiClimb.Start(edge, OnEnd);
			});
			m.debugGUI.AddButton("Rev Move", () => {
				var edge = FindEdge(pName2, pName1);
				if(edge == null) {
					return;
				}
				aiClimb.Clear();
				aiClimb.Start(edge, OnEnd);
			});
			m.debugGUI.AddButton("Clear", () => {
				aiClimb.Clear();
			});
		}

		/// <summary>
		/// Completion callback that zeroes the fighter figure's horizontal and vertical move, so
		/// the fighter stops once the climb ends.
		/// </summary>
		void OnEnd() {
			m.fighterPlug.figure.horizontalMove = 0;
			m.fighterPlug.figure.verticalMove = 0;
		}

		Edge FindEdge(string s1, string s2) {
			AStarAlgorithm2 aStar = new AStarAlgorithm2();
			WayPoint s = m.FindStageWayPoint(s1).wayPoint;
			WayPoint g = m.FindStageWayPoint(s2).wayPoint;
			var edgePassInfo = m.fighterPlug.figureInfo.edgePassInfo;
			var aStarResult = aStar.Search(edgePassInfo, s, g);
			return aStarResult.edgeList[0];
		}
	}
}
