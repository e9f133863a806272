/*
 * Starts an AIStuckCheck from the Start button and clears it from the Clear button. Each Start
 * press also clears the repeat timer before starting it again with interval 1, so every press
 * begins the timer from a cleared state.
 */
using ValriNex;
using ValriNex.AI2;
using Prirerex;
using UnityEngine;

namespace Test
{
    public class AIStuckCheckTest : TestCmp<AITestStage>
    {
        AIStuckCheck aiStuckCheck;
        LogicRepeatTimer repeatTimer;

        public override void MainReady()
        {
            aiStuckCheck = new AIStuckCheck(m.aiWork);
            repeatTimer = new LogicRepeatTimer();
            
            m.debugGUI.AddLabel("AIStuckCheckTest");
            m.debugGUI.AddButton("Start", () =>
            {
                aiStuckCheck.Start();
                repeatTimer.Clear();
                
                repeatTimer.Start(1, n =>
                {
                });
            });

            m.debugGUI.AddButton("Clear", () =>
            {
                aiStuckCheck.Clear();
            });
        }

        void OnEnd()
        {
            aiStuckCheck.Clear();
        }
    }
}
