/*
 * Sets up a black fade drawer. Start readies GachaLogic with m's fighter and prayer list, hands
 * GRCtl the service asset and result UI, and starts it, while Clear reverses both.
 */
using ValriNex;
using Game;

namespace Test.GRTest {
	public class GRStartTest : TestCmp<GachaResultSceneTest> {
		GRCtl grCtl;

		public GRStartTest() {
		}

		public override void MainReady() {
			grCtl = new GRCtl();

			//フェード用の初期化
			var drawer = gameObject.AddComponent<GeneFadeInOutDrawer>();
			drawer.SetColor(0, 0, 0);
			GeneFadeInOutJob.Initialize(drawer);

			m.debugGUI.AddLabel("ServiceStartTest");
			m.debugGUI.AddButton("Start", () => {
				ResultStart();
			});
			m.debugGUI.AddButton("クリア", () => {
				ResultClear();
			});
		}

		void ResultStart() {
			// A second press while grCtl is running returns before GachaLogic is initialised
			// again.
			if (grCtl.isStarted) {
				return;
			}
      
			GachaLogic.Initialize();
			GachaLogic.Ready(m.MakeFighterInfo(), m.MakePrayerInfoList());

			grCtl.serviceAsset = m.serviceAsset;
			grCtl.grUI = m.grUI;
			grCtl.Ready();
			grCtl.Start();
		}

		void ResultClear() {
			GachaLogic.Clear();
			grCtl.Clear();
		}
	}
}
