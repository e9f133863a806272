/*
 * Runs the same flow as the hang jump test but with AIJump and way points P2 to P3. The Start
 * button searches an A* route and passes its first edge and OnEnd to AIJump, and OnEnd zeroes
 * horizontal input. Unlike the hang jump test, it neither changes the AI mode nor offers a Clear
 * button.
 */
using ValriNex.AI2;
using Prirerex;

namespace Test
{
    public class AIJumpTest : TestCmp<AITestStage>
    {
        ValriNex.AStarAlgorithm2 astarAlgorithm;
        AIJump aiJump;

        public string stageWayPointName1 = "P2";
        public string stageWayPointName2 = "P3";

        public override void MainReady()
        {
            aiJump = new AIJump(m.aiWork);
            astarAlgorithm = new ValriNex.AStarAlgorithm2();

            m.debugGUI.AddLabel("AIJumpTest");
            m.debugGUI.AddButton("Start", () =>
            {
                var edge = FindEdge();
                aiJump.Start(edge, OnEnd);
            });
        }

        void OnEnd()
        {
            m.fighterPlug.figure.horizontalMove = 0;
        }

        /// <summary>
        /// ジャンプ可能なエッジを見つけて返す
        /// </summary>
        ValriNex.Edge FindEdge()
        {
            var startWayPoint = m.FindStageWayPoint(stageWayPointName1).wayPoint;
            var endWayPoint = m.FindStageWayPoint(stageWayPointName2).wayPoint;
            var passInfo = m.fighterPlug.figureInfo.edgePassInfo;

            var result = astarAlgorithm.Search(passInfo, startWayPoint, endWayPoint);
            // Only the first edge of the found route is returned.
            return result.edgeList[0];
        }
    }
}
