/*
 * Adds a button that creates the help dialog for the "HelpPrayerRelation" key and shows it under
 * the UI's dialog parent.
 */
using Game;
using Prirerex;
using UnityEngine;

namespace Test.PR
{
public class UIHelpTest : TestCmp<PRPrayerRelationUITest>
{
  public override void MainStart()
  {
    m.debugGUI.AddButton("Help", () =>
    {
      var help = NewHelpDialog.create("HelpPrayerRelation");
      help.Show(m.prayerRelationUI.dialogParent);
    });
  }
}
}
