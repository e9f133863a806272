/*
 * Debug test screen that shows the boss quest clear dialog with a boss game result built from the
 * test parameters.
 */
using ValriNex.Result;
using UnityEngine;
namespace Test.Result {


  public class BossQuestClearDialogTest : 
    TestCmp<ResultTest>
  {
    private ResultBossQuestClearDialog clearDialog;

    public override void MainStart()
    {
      this.m.debugGUI.AddLabel("ボスクリアダイアログ");
      this.m.debugGUI.AddButton("表示", () => this.ShowDialog());
    }

    private void ShowDialog()
    {
      // Destroys any dialog from an earlier press first, so repeated presses replace the dialog
      // instead of adding another.
      this.HideDialog();
      this.clearDialog = ResultBossQuestClearDialog.MakeDialog();
      this.clearDialog.Show(this.m.dialogParent, this.m.param.MakeGameResultBoss(), this.m.soundMaker, new System.Action(this.OnEnd));
    }

    private void HideDialog()
    {
      if (this.clearDialog == null)
        return;
      this.clearDialog.Hide();
      this.clearDialog = null;
    }

    /// <summary>
    /// The dialog calls this at most once, after its third treasure box is shown; here it does
    /// nothing.
    /// </summary>
    private void OnEnd()
    {
    }
  }
}
