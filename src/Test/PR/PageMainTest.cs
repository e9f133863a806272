/*
 * Drives a PrayerRelationController against the harness's UI and relation data. It readies and
 * starts the controller on WorkPage1Normal and moves to the configured start page. Its Start
 * button clears the controller before readying and starting it again.
 */
using Game;
using Prirerex;
using UnityEngine;

namespace Test.PR
{
public class PageMainTest : TestCmp<PRPrayerRelationPageTest>
{
  private PrayerRelationController controller;

  public override void MainStart()
  {
    controller = new PrayerRelationController();
    controller.Ready(m.prayerRelationUI, m.relationData, PRPageType.WorkPage1Normal);
    controller.Start();
    controller.SetPage(m.startPageType);

    m.debugGUI.AddButton("Start", () =>
    {
      controller.Clear();
      controller.Ready(m.prayerRelationUI, m.relationData, PRPageType.WorkPage1Normal);
      controller.Start();
    });
    m.debugGUI.AddButton("Clear", () =>
    {
      controller.Clear();
    });
  }
}
}
