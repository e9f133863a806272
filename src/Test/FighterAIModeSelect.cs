/*
 * Three debug buttons set the fighter AI to Auto, Manual or NoMove; this also undoes the NoMove
 * mode that some movement tests switch to on their own.
 */
using Prirerex;

namespace Test
{
    public class FighterAIModeSelect : TestCmp<AITestStage>
    {
        public override void MainReady()
        {
            m.debugGUI.AddLabel("FighterAIModeSelect");
            m.debugGUI.AddButton("Auto", () =>
            {
                m.fighterAI.SetAIMode(ValriNex.AIMode.Auto);
            });

            m.debugGUI.AddButton("Manual", () =>
            {
                m.fighterAI.SetAIMode(ValriNex.AIMode.Manual);
            });

            m.debugGUI.AddButton("NoMove", () =>
            {
                m.fighterAI.SetAIMode(ValriNex.AIMode.NoMove);
            });
        }
    }
}
