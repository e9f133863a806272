/*
 * Three debug buttons drive one AIMoveFacing instance. Right and Left clear it before starting it
 * facing R or L, so a new direction replaces a running one instead of being added to it, and the
 * Clear button only clears it.
 */
using ValriNex;
using ValriNex.AI2;
using Prirerex;

namespace Test
{
    public class AIMoveFacingTest : TestCmp<AITestStage>
    {
        AIMoveFacing moveFacing;

        public override void MainReady()
        {
            moveFacing = new AIMoveFacing(m.aiWork);
            
            m.debugGUI.AddLabel("AIMoveFacingTest");
            m.debugGUI.AddButton("Right", () =>
            {
                moveFacing.Clear();
                moveFacing.Start(ValriNex.Facing.R);
            });
            m.debugGUI.AddButton("Left", () =>
            {
                moveFacing.Clear();
                moveFacing.Start(ValriNex.Facing.L);
            });

            m.debugGUI.AddButton("Clear", () =>
            {
                moveFacing.Clear();
                moveFacing.Clear();
            });
        }
    }
}
