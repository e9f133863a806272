/*
 * Drives one AIHangJump run from a debug button: Start finds the first edge of the A* route
 * between two named stage way points, switches the fighter AI to NoMove, and hands that edge to
 * AIHangJump along with OnEnd as its end callback. OnEnd zeroes the fighter's horizontal input,
 * and Clear resets the jump object.
 */
using ValriNex.AI2;
using Prirerex;

namespace Test
{
    /// <summary>
    /// 壁たわしで飛ぶテスト
    /// </summary>
    public class AIHangJumpTest : TestCmp<AITestStage>
    {
        ValriNex.AStarAlgorithm2 astarAlgorithm;
        AIHangJump aiHangJump;

        public string stageWayPointName1 = "P12";
        public string stageWayPointName2 = "P11";

        public override void MainReady()
        {
            aiHangJump = new AIHangJump(m.aiWork);
            astarAlgorithm = new ValriNex.AStarAlgorithm2();

            m.debugGUI.AddLabel("AIJumpTest");
            m.debugGUI.AddButton("Start", () =>
            {
                var edge = FindEdge();
                m.fighterAI.SetAIMode(ValriNex.AIMode.NoMove);
                aiHangJump.Start(edge, OnEnd);
            });

            m.debugGUI.AddButton("Clear", () =>
            {
                aiHangJump.Clear();
            });
        }

        void OnEnd()
        {
            // Resets horizontal input to zero once the jump reports its end, so no sideways input
            // is left over.
            m.fighterPlug.figure.horizontalMove = 0;
        }

        /// <summary>
        /// 水平ジャンプ可能なエッジを見つけて返す
        /// </summary>
        ValriNex.Edge FindEdge()
        {
            var startWayPoint = m.FindStageWayPoint(stageWayPointName1).wayPoint;
            var endWayPoint = m.FindStageWayPoint(stageWayPointName2).wayPoint;
            var passInfo = m.fighterPlug.figureInfo.edgePassInfo;

            var result = astarAlgorithm.Search(passInfo, startWayPoint, endWayPoint);
            // Only the first edge of the route is used, so with the defaults this is the edge
            // leaving P12 on the way to P11.
            return result.edgeList[0];
        }
    }
}
