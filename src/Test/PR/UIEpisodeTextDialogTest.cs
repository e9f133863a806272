/*
 * Shows a PREpisodeTextDialog under the UI's dialog parent with episode 1001's text and the
 * prayers that relationData returns for indices 0 and 1 of that episode.
 */
using Game;
using Prirerex;
using UnityEngine;

namespace Test.PR
{
public class UIEpisodeTextDialogTest : TestCmp<PRPrayerRelationUITest>
{
  public override void MainStart()
  {
    m.debugGUI.AddLabel("EpisodeTextDialogTest");

    m.debugGUI.AddButton("EpisodeTextDialogTest", () =>
    {
      var dialog = PREpisodeTextDialog.MakeDialog();

      dialog.Show(m.prayerRelationUI.dialogParent, m.relationData.GetEpisodeText(1001), m.relationData.GetEpisodePrayer(1001, 0), m.relationData.GetEpisodePrayer(1001, 1), null);
    });
  }
}
}
