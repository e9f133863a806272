/*
 * Debug buttons open three gacha result dialogs under m.grUI.dialogParent, each filled from
 * m.MakePrayerInfoList(). The detail dialog and the image dialog use only the first entry, so that
 * list must not be empty.
 */
using ValriNex;

namespace Test.GRTest {
	/// <summary>
	/// GRのダイアログテスト
	/// </summary>
	public class GRDialogTest : TestCmp<GachaResultSceneTest> {
		Prirerex.WaitTimerSecond waitTimer;
		public GRDialogTest() {
		}

		public override void MainReady() {
			waitTimer = new Prirerex.WaitTimerSecond();

			m.debugGUI.AddLabel("ダイアログ表示");

			m.debugGUI.AddButton("祈り人詳細ダイアログ", OnShowPrayerDetailDialog);
			m.debugGUI.AddButton("決定ダイアログ表示", OnShowResultPrayerImageDialog);

			m.debugGUI.AddButton("祈り人確認ダイアログ", OnShowPrayerConfirmDialog);
		}

		void OnShowPrayerConfirmDialog() {
			var dialog = GRPrayerConfirmDialog.MakeDialog();
			dialog.Show(m.grUI.dialogParent, m.serviceAsset.characterDataMaker, 
									m.MakePrayerInfoList().ToArray(), (bool _flg) => {
									});
		}

		void OnShowPrayerDetailDialog() {
			var dialog = GRPrayerDetailDialog.MakeDialog();
			dialog.Show(m.grUI.dialogParent, m.serviceAsset.characterDataMaker, m.MakePrayerInfoList()[0], null);
		}

		void OnShowResultPrayerImageDialog() {
			var dlg = ValriNex.Result.ResultPrayerImageDialog.MakeDialog();

			dlg.SetPrayerInfo(m.serviceAsset.characterDataMaker, m.serviceAsset.soundMaker, m.MakePrayerInfoList()[0]);
			dlg.Show(m.grUI.dialogParent);

			// Any selection disables the dialog at once so it cannot be pressed again, then hides
			// and destroys it after three seconds on waitTimer.
			dlg.onSelected += (ValriNex.Result.ResultPrayerImageDialog.ButtonType _button) => {
				dlg.SetEnabled(false);
				waitTimer.Start(3.0f, (n) => {
					dlg.HideAndDestroy();
				});
			};
		}
	}
}
