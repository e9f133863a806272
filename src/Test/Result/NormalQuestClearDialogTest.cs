/*
 * Debug test screen for the normal quest clear dialog. One button creates the dialog with a normal
 * game result, replacing any earlier one, and four buttons move the remain gauge indicator to
 * fixed rates. Only one dialog reference is kept, and every helper returns early while it is null,
 * so the rate buttons do nothing before the first show.
 */
using Prirerex;
using UnityEngine;
namespace Test.Result {


  public class NormalQuestClearDialogTest : 
    TestCmp<ResultTest>
  {
    private ValriNex.Result.ResultQuestClearDialog questClearDialog;

    public override void MainStart()
    {
      this.m.debugGUI.AddLabel("ダイアログテスト");
      this.m.debugGUI.AddButton("ノーマルクエスト結果", () => this.ShowNormalQuestClearDialog());
      this.m.debugGUI.AddButton("SetIndicateAPosition 0.1", () => this.SetIndicateAPosition(0.1f));
      this.m.debugGUI.AddButton("SetIndicateAPosition 0.2", () => this.SetIndicateAPosition(0.2f));
      this.m.debugGUI.AddButton("SetIndicateAPosition 0.5", () => this.SetIndicateAPosition(0.5f));
      this.m.debugGUI.AddButton("SetIndicateAPosition 0.9", () => this.SetIndicateAPosition(0.9f));
    }

    private void ShowNormalQuestClearDialog()
    {
      if (this.questClearDialog != null)
      {
        this.questClearDialog.Hide();
        this.questClearDialog = null;
      }
      this.questClearDialog = ValriNex.Result.ResultQuestClearDialog.MakeQuestClearDialog();
      // The rank animation handler is attached before Show, so no event the gauge raises after
      // showing is missed; the handler itself is empty.
      this.questClearDialog.remainTimeGauge.onAnimationClearRank += new System.Action<ValriNex.ClearRank>(this.OnAnimationClearRank);
      this.questClearDialog.Show(this.m.dialogParent, this.m.param.MakeGameResultNormal(), this.m.characterDataMaker, this.m.soundMaker);
    }

    private void SetClearRank(ValriNex.ClearRank rank)
    {
      if (this.questClearDialog == null)
        return;
      // Writes the rank straight to the logo, independent of the game result passed to Show.
      this.questClearDialog.clearRankLogo.SetClearRank(rank);
    }

    private void SetTime(int sec)
    {
      if (this.questClearDialog == null)
        return;
      // Overwrites the gauge's remaining seconds directly on the shown dialog.
      this.questClearDialog.remainTimeGauge.remainSecond = sec;
    }

    private void OnAnimationClearRank(ValriNex.ClearRank rank)
    {
    }

    public void SetIndicateAPosition(float rate)
    {
      if (this.questClearDialog == null)
        return;
      // Finds the gauge by its child name "RemainGauge" in the dialog hierarchy on every call
      // instead of keeping a field.
      ValriNex.Result.RemainGauge component = Util.FindAndGetComponent<ValriNex.Result.RemainGauge>(this.questClearDialog.gameObject, "RemainGauge", true);
      component.SetIndicateAPosition(rate);
    }
  }
}
