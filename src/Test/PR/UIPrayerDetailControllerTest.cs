/*
 * Builds an evolution list from the first three owned-prayer entries. Its buttons start a
 * PrayerDetailController at index 0 under the UI's dialog parent, or clear the controller.
 */
using Game;
using Prirerex;
using System.Collections.Generic;
using UnityEngine;

namespace Test.PR
{
public class UIPrayerDetailControllerTest : TestCmp<PRPrayerRelationUITest>
{
  public override void MainStart()
  {
    m.debugGUI.AddLabel("UIPrayerDetailControllerTest");

    // Entries are taken by position, not by prayer: with an evolution level of 2 and a prayer
    // whose max is at least 2, these are levels 0 to 2 of the first prayer. Positions beyond the
    // list give null.
    var evolutions = new System.Collections.Generic.List<Game.PRPrayerInfo>();
    evolutions.Add(m.HasPrayerInfoAt(0));
    evolutions.Add(m.HasPrayerInfoAt(1));
    evolutions.Add(m.HasPrayerInfoAt(2));

    var ctl = new PrayerDetailController();

    m.debugGUI.AddButton("Start", () =>
    {
      ctl.Start(evolutions.ToArray(), 0, m.prayerRelationUI.dialogParent, m.gameObject, () =>
      {
      });
    });
    m.debugGUI.AddButton("Clear", () =>
    {
      ctl.Clear();
    });
  }

}
}
