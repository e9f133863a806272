/*
 * Runs the gacha fleet scene from debug buttons, either from the beginning or from the shuffle
 * step. A task root holds one GachaFleetTask. Each start first runs the clear coroutine to its
 * end, then sets GachaLogic's debug options, readies GachaLogic and loads the service asset.
 * Control passes to the fleet task only in the load callback.
 */
using ValriNex;

namespace Test.SCGacha {
	public class FleetStartTest : TestCmp<FleetSceneTest> {
		Prirerex.TaskRootNode taskRoot;
		GachaFleetTask fleetTask;
		GachaServiceAsset serviceAsset;
		Prirerex.FrameCoroutine frameCoroutine;

		public FleetStartTest() {
		}

		public override void MainReady() {
			frameCoroutine = new Prirerex.FrameCoroutine();
			serviceAsset = new GachaServiceAsset();

			taskRoot = new Prirerex.TaskRootNode();
			fleetTask = new GachaFleetTask();
			fleetTask.serviceAsset = serviceAsset;
			taskRoot.AddChildNode(fleetTask);

			m.debugGUI.AddLabel("ServiceStartTest");
			m.debugGUI.AddButton("最初からStart", () => {
				FleetStart(false);
			});
			m.debugGUI.AddButton("シャッフルからStart", () => {
				FleetStart(true);
			});
			m.debugGUI.AddButton("クリア", () => {
				FleetClear();
			});
		}

		void FleetStart(bool shuffletest) {
			frameCoroutine.Clear();
			frameCoroutine.Start( FleetStartCoroutine(shuffletest) );
		}

		System.Collections.IEnumerator FleetStartCoroutine(bool shuffletest) {
			// The clear coroutine is stepped here one frame at a time, so the old task is down and
			// GachaLogic is cleared before Initialize below.
			var coroutine = FleetClearCoroutine();
			while (coroutine.MoveNext()) {
				yield return 0;
			}

			if (m.animPatternTestFlg) {
				GachaLogic.debugOption.SetAnimPatternTest(true, m.flagShipCount, m.attackShipNumber, m.shufflePatternNumber);
			} else {
				GachaLogic.debugOption.SetAnimPatternTest(false, -1, -1, -1);
			}

			GachaLogic.debugOption.SetShuffleTest(shuffletest);
			GachaLogic.Initialize();
			GachaLogic.Ready(m.MakeFighterInfo(), m.MakePrayerInfoList());

			// shirushiInfo is read from GachaLogic.status, so Ready must run before this call.
			serviceAsset.Load(m.MakeFighterInfo(), m.MakePrayerInfoList().ToArray(), GachaLogic.status.shirushiInfo, () => {
				fleetTask.SetDebugMode("GachaFleetScene");
				fleetTask.SetCurrent(null);
			});
		}

		void FleetClear() {
			frameCoroutine.Clear();
			frameCoroutine.Start(FleetClearCoroutine());
		}

		System.Collections.IEnumerator FleetClearCoroutine() {
			taskRoot.SetCurrent(null);
			// Waits frame by frame until the root reports itself as the current task, and only
			// then clears GachaLogic.
			while (taskRoot.currentTask != taskRoot) {
				yield return 0;
			}

			GachaLogic.Clear();
		}
	}
}
