/*
 * Debug test screen with two buttons: one shows the boss quest start dialog for a randomly picked
 * prayer, the other shows the boss quest end dialog. Both go under the HUD dialog parent with
 * empty completion callbacks.
 */
using Prirerex;
using UnityEngine;
namespace Test.Hud {


  public class BossQuestStartEndDialogTest : 
    TestCmp<HudTest>
  {
    public override void MainStart()
    {
      m.debugGUI.AddLabel("ボスクエスト開始終了ダイアログ");
      m.debugGUI.AddButton("QuestStart", () =>
      {
        ValriNex._HudQuestStartDialog dialog = ValriNex._HudQuestStartDialog.MakeBossQuestStartDialog();
        dialog.Show(m.hudRoot.dialogParent, m.characterDataMaker, this.GetRandomPrayerInfo(), () => { });
      });
      m.debugGUI.AddButton("QuestEnd", () =>
      {
        ValriNex._HudBossQuestEndDialog dialog = ValriNex._HudBossQuestEndDialog.MakeDialog();
        dialog.Show(m.hudRoot.dialogParent, () => { });
      });
    }

    private ValriNex.PrayerInfo GetRandomPrayerInfo()
    {
      // Picks an index into the prayer master table, so each press can show a different prayer.
      int index = ValriNex.ActionUtil.RandomRangeInt(0, ValriNex.DefPrayer.masterTable.Count - 1);
      return m.actionData.MakePrayerInfo(ValriNex.DefPrayer.masterTable[index].prayerID, -1);
    }
  }
}
