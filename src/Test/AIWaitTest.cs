/*
 * Debug buttons for AIWait. SetHorizontal sets the figure's horizontalMove to 1 so that sideways
 * input is present. Wait and WaitAttackReady both call the same parameterless Start, and Clear
 * resets the wait.
 */
using ValriNex.AI2;
using Prirerex;

namespace Test
{
    public class AIWaitTest : TestCmp<AITestStage>
    {
        AIWait aiWait;
        public string targetWayPointName = "P5";
        
        public override void MainReady()
        {
            aiWait = new AIWait(m.aiWork);

            m.debugGUI.AddLabel("AIWait");
            m.debugGUI.AddButton("SetHorizontal", () =>
            {
                m.aiWork.figure.horizontalMove = 1;
            });

            m.debugGUI.AddButton("Wait", () =>
            {
                aiWait.Start();
            });
            
            m.debugGUI.AddButton("WaitAttackReady", () =>
            {
                aiWait.Start();
            });

            m.debugGUI.AddButton("Clear", () =>
            {
                aiWait.Clear();
            });
        }
    }
}
