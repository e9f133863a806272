/*
 * Select and UnSelect look up a GRPrayerSelect among the children of m.grUI.scrollFrame and call
 * SetSelect with true or false.
 */
using ValriNex;

namespace Test.GRTest {
	public class GRPrayerSelectTest : TestCmp<GachaResultSceneTest> {
		public GRPrayerSelectTest() {
		}

		public override void MainReady() {
			m.debugGUI.AddLabel("GRPrayerSelectTest");
			m.debugGUI.AddButton("Select", () => {
				var select = Prirerex.Util.GetCompontInChildren<GRPrayerSelect>(m.grUI.scrollFrame.gameObject);
				select.SetSelect(true);
			});
			m.debugGUI.AddButton("UnSelect", () => {
				var select = Prirerex.Util.GetCompontInChildren<GRPrayerSelect>(m.grUI.scrollFrame.gameObject);
				select.SetSelect(false);
			});
		}
	}
}
