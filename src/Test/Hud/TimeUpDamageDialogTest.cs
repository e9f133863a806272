/*
 * Debug test screen with show and hide buttons for the time-up damage dialog.
 */
using ValriNex;
using UnityEngine;
namespace Test.Hud {


  public class TimeUpDamageDialogTest : TestCmp<HudTest>
  {
    public override void MainStart()
    {
      // Both closures capture this local, so it is their shared state: show returns while a dialog
      // exists, and hide destroys it and clears the local, keeping at most one dialog and its
      // looping sounds alive.
      HudTimeUpDamageDialog dialog = null;
      this.m.debugGUI.AddLabel("時間切れダメージダイアログ");
      this.m.debugGUI.AddButton("表示", () =>
      {
        if (dialog != null)
          return;
        dialog = HudTimeUpDamageDialog.MakeDialog();
        dialog.Show(this.m.hudRoot.dialogParent, this.m.soundMaker);
      });
      this.m.debugGUI.AddButton("非表示", () =>
      {
        if (dialog == null)
          return;
        dialog.HideAndDestroy();
        dialog = null;
      });
    }
  }
}
