/*
 * Debug test screen for the daily quest dialogs. One button shows the start dialog, and three
 * buttons show the end dialog, one for each ShowType: Success, TimeUp and Retreat. Every press
 * builds a new dialog and a new random prayer, and no reference is kept, so nothing here hides an
 * earlier dialog.
 */
using Prirerex;
namespace Test.Hud {


  public class DailyQuestStartEndDialogTest : 
    TestCmp<HudTest>
  {
    public override void MainStart()
    {
      this.m.debugGUI.AddLabel(nameof (DailyQuestStartEndDialogTest));
      this.m.debugGUI.AddButton("QuestStart", () =>
      {
        ValriNex._HudQuestStartDialog dialog = ValriNex._HudQuestStartDialog.MakeDailyQuestStartDialog();
        dialog.Show(this.m.hudRoot.dialogParent, this.m.characterDataMaker, this.GetRandomPrayerInfo(), () => { });
      });
      // The three end-dialog buttons differ only in the ShowType passed, so each result
      // presentation can be checked on its own.
      this.m.debugGUI.AddButton("QuestEnd Success", () =>
      {
        ValriNex.HudDailyQuestEndDialog dialog = ValriNex.HudDailyQuestEndDialog.MakeDialog();
        dialog.Show(this.m.hudRoot.dialogParent, this.m.characterDataMaker, this.GetRandomPrayerInfo(), ValriNex.HudDailyQuestEndDialog.ShowType.Success, () => { });
      });
      this.m.debugGUI.AddButton("QuestEnd TimeUp", () =>
      {
        ValriNex.HudDailyQuestEndDialog dialog = ValriNex.HudDailyQuestEndDialog.MakeDialog();
        dialog.Show(this.m.hudRoot.dialogParent, this.m.characterDataMaker, this.GetRandomPrayerInfo(), ValriNex.HudDailyQuestEndDialog.ShowType.TimeUp, () => { });
      });
      this.m.debugGUI.AddButton("QuestEnd Retreat", () =>
      {
        ValriNex.HudDailyQuestEndDialog dialog = ValriNex.HudDailyQuestEndDialog.MakeDialog();
        dialog.Show(this.m.hudRoot.dialogParent, this.m.characterDataMaker, this.GetRandomPrayerInfo(), ValriNex.HudDailyQuestEndDialog.ShowType.Retreat, () => { });
      });
    }

    private ValriNex.PrayerInfo GetRandomPrayerInfo()
    {
      // The prayer ID comes from a random master table entry; the second argument is always passed
      // as -1.
      int index = ValriNex.ActionUtil.RandomRangeInt(0, ValriNex.DefPrayer.masterTable.Count - 1);
      return this.m.actionData.MakePrayerInfo(ValriNex.DefPrayer.masterTable[index].prayerID, -1);
    }
  }
}
