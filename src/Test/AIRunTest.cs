/*
 * Runs the fighter in a straight AIRun towards way point P5 when Move is pressed, first resetting
 * reachedState to Continue. OnReachedCheck gives AIRun the current reachedState, which the Abort
 * and Success buttons overwrite. OnEnd zeroes horizontal input whatever the outcome.
 */
using ValriNex.AI2;
using Prirerex;

namespace Test
{
    /// <summary>
    /// 直線移動テスト
    /// </summary>
    public class AIRunTest : TestCmp<AITestStage>
    {
        AIRun aiRun;
        ReachedState reachedState;
        public string targetWayPointName = "P5";
        
        public override void MainReady()
        {
            aiRun = new AIRun(m.aiWork);

            m.debugGUI.AddLabel("AIRunTest");
            m.debugGUI.AddButton("Move", () =>
            {
                reachedState = ReachedState.Continue;
                aiRun.Start(m.FindStageWayPoint(targetWayPointName).wayPoint, OnReachedCheck, OnEnd);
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

        void OnEnd(bool success)
        {
            // The success flag is not looked at here, so unlike AIMoveTest there is no retry.
            m.fighterPlug.figure.horizontalMove = 0;
        }
    }
}
