/*
 * Adds L and R debug buttons that each start an AI.AIFacing action on m.aiWork toward that facing,
 * with an empty completion callback.
 */
using ValriNex;
using AI = ValriNex.AI2;

namespace Test {
	public class AIFacingTest : TestCmp<AITestStage> {
		AI.AIFacing aiFacing;

		public AIFacingTest ()
		{
		}

		public override void MainReady() {
			aiFacing = new AI.AIFacing(m.aiWork);
			m.debugGUI.AddLabel("AIFacingTest");
			m.debugGUI.AddButton("L", () => {
				aiFacing.Start(Facing.L, () => {});
			});
			m.debugGUI.AddButton("R", () => {
				aiFacing.Start(Facing.R, () => {});
			});
		}
	}
}
