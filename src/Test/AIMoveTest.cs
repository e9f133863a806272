/*
 * Plans a route with A* from the fighter's pinned way point to P1 or P5 and hands the edge list to
 * AIMove, with a reached check and an end callback. The reached check only returns reachedState,
 * which OnMove resets to Continue and the Abort and Success buttons overwrite. If no way point is
 * pinned, OnMove runs again for the last target after a wait; if AIMove ends without success, it
 * runs again at once.
 */
using ValriNex;
using ValriNex.AI2;
using Prirerex;

namespace Test
{
    public class AIMoveTest : TestCmp<AITestStage>
    {
        AIMove aiMove;
        /// <summary>
        /// This is the answer returned by OnReachedCheck; the Abort and Success buttons set it by
        /// hand while a move is running.
        /// </summary>
        ReachedState reachedState;
        AStarAlgorithm2 aStar;
        
        public string pName1 = "P1";
        public string pName2 = "P5";
        
        /// <summary>
        /// Remembered so that retries from the wait timer and from OnEnd go back to the same
        /// target.
        /// </summary>
        string lastPName;
        LogicWaitTimer waitTimer;
        
        public override void MainReady()
        {
            aiMove = new AIMove(m.aiWork);
            aStar = new AStarAlgorithm2();
            waitTimer = new LogicWaitTimer();
            
            m.debugGUI.AddLabel("AIMoveTest");
            m.debugGUI.AddButton("MoveP1", () =>
            {
                OnMove(pName1);
            });

            m.debugGUI.AddButton("MoveP2", () =>
            {
                OnMove(pName2);
            });

            m.debugGUI.AddButton("Abort", () =>
            {
                reachedState = ReachedState.Abort;
            });

            m.debugGUI.AddButton("Success", () =>
            {
                reachedState = ReachedState.Success;
            });
        }
        
        ReachedState OnReachedCheck()
        {
            return reachedState;
        }
        
        void OnMove(string pname)
        {
            aiMove.Clear();

            lastPName = pname;
            reachedState = ReachedState.Continue;
            var stageWayPoint = m.FindStageWayPoint(pname);

            // 目的地を決める
            // ここではまだ座標を決めない
            // エッジ上なら干渉ポイント、地上なら足元、を目指す

            // ピン止めチェック
            if (m.aiWork.wrkPinWayPoint == null)
            {
                // 1秒後にやり直し
                waitTimer.Start(1, (n) =>
                {
                    OnMove(lastPName);
                });
                Log.Warning();
                return;
            }

            // 進み方を決める
            // 戦士属性と現在地で、目標地点までの経路を決める
            var passInfo = m.fighterPlug.figureInfo.edgePassInfo;
            AStarResult2 astarResult = aStar.Search(passInfo, m.aiWork.wrkPinWayPoint, stageWayPoint.wayPoint);
            
            aiMove.Start(astarResult.edgeList, OnReachedCheck, OnEnd);
        }

        void OnEnd(bool success)
        {
            m.fighterPlug.figure.horizontalMove = 0;

            if (!success)
            {
                // A failed move retries the same target straight away, with a fresh route and
                // reachedState back at Continue, so a failure that keeps happening keeps retrying.
                OnMove(lastPName);
            }
        }
    }
}
