/*
 * Sends the fighter to way point P1 or P5 through AIMoveLoop from debug buttons. OnMove switches
 * the fighter AI to NoMove, clears any running loop and starts a new one towards the named way
 * point. The Clear button calls PauseAndClear rather than plain Clear.
 */
using ValriNex;
using ValriNex.AI2;
using Prirerex;

namespace Test
{
    public class AIMoveLoopTest : TestCmp<AITestStage>
    {
        AIMoveLoop aiMoveLoop;

        public string pName1 = "P1";
        public string pName2 = "P5";

        public override void MainReady()
        {
            aiMoveLoop = new AIMoveLoop(m.aiWork);

            m.debugGUI.AddLabel("AIMoveLoopTest");
            m.debugGUI.AddButton("MoveP1", () =>
            {
                OnMove(pName1);
            });

            m.debugGUI.AddButton("MoveP2", () =>
            {
                OnMove(pName2);
            });

            m.debugGUI.AddButton("Clear", () =>
            {
                OnClear();
            });
        }
        
        void OnMove(string pname)
        {
            m.fighterAI.SetAIMode(ValriNex.AIMode.NoMove);
            
            aiMoveLoop.Clear();
            aiMoveLoop.Start(m.FindWayPoint(pname));
        }

        void OnClear()
        {
            aiMoveLoop.PauseAndClear();
        }
    }
}
