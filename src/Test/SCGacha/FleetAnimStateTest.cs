/*
 * Three buttons drive m.segmentRoot.fleetAnim: ships frame-in, fighter frame-in, or both in one
 * click with the ships called first.
 */
namespace Test.SCGacha {
	public class FleetAnimStateTest : TestCmp<FleetSceneTest> {
		
		public FleetAnimStateTest ()
		{
		}

		public override void MainReady() {
			m.debugGUI.AddLabel("FleetAnimStateTest");

			m.debugGUI.AddButton("飛空船FrameIn", () => {
				m.segmentRoot.fleetAnim.ShipsFrameIn();
			});

			m.debugGUI.AddButton("戦士FrameIn", () => {
				m.segmentRoot.fleetAnim.FighterFrameIn();
			});

			m.debugGUI.AddButton("飛空船FrameInから戦士FrameIn", () => {
				m.segmentRoot.fleetAnim.ShipsFrameIn();
				m.segmentRoot.fleetAnim.FighterFrameIn();
			});
		}
	}
}
