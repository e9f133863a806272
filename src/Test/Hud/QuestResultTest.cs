/*
 * Debug test screen whose one button shows the quest result dialog and logs a warning from the
 * dialog's completion callback, so its end can be seen in the log.
 */
using ValriNex;
using Prirerex;
namespace Test.Hud {


  public class QuestResultTest : TestCmp<HudTest>
  {
    public override void MainStart()
    {
      this.m.debugGUI.AddLabel(nameof (QuestResultTest));
      this.m.debugGUI.AddButton("Show", () =>
      {
        HudQuestResultDialog dialog = HudQuestResultDialog.MakeDialog();
        dialog.Show(this.m.hudRoot.dialogParent, () => Log.Warning("終了"));
      });
    }
  }
}
