/*
 * Adds six buttons that each make a PRNationDialog and show it under the UI's dialog parent with a
 * fixed integer from 1 to 6. The buttons differ only in that integer and their label. Each press
 * makes a dialog through its own MakeDialog call, and no dialog reference is kept after Show.
 */
using Game;
using Prirerex;
using UnityEngine;

namespace Test.PR
{
public class UINationDialogTest : TestCmp<PRPrayerRelationUITest>
{
  public override void MainStart()
  {
    m.debugGUI.AddLabel("NationDialogTest");

    m.debugGUI.AddButton("草原の民", () =>
    {
      var dialog = PRNationDialog.MakeDialog();

      dialog.Show(m.prayerRelationUI.dialogParent, 1);
    });

    m.debugGUI.AddButton("森の民", () =>
    {
      var dialog = PRNationDialog.MakeDialog();

      dialog.Show(m.prayerRelationUI.dialogParent, 2);
    });

    m.debugGUI.AddButton("渓谷の民", () =>
    {
      var dialog = PRNationDialog.MakeDialog();

      dialog.Show(m.prayerRelationUI.dialogParent, 3);
    });

    m.debugGUI.AddButton("島の民", () =>
    {
      var dialog = PRNationDialog.MakeDialog();

      dialog.Show(m.prayerRelationUI.dialogParent, 4);
    });

    m.debugGUI.AddButton("高山の民", () =>
    {
      var dialog = PRNationDialog.MakeDialog();

      dialog.Show(m.prayerRelationUI.dialogParent, 5);
    });

    m.debugGUI.AddButton("洞窟の民", () =>
    {
      var dialog = PRNationDialog.MakeDialog();

      dialog.Show(m.prayerRelationUI.dialogParent, 6);
    });
  }
}
}
