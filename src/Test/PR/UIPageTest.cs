/*
 * Adds a label and ZoomIn and ZoomOut buttons whose handlers do nothing when pressed.
 */
using Game;
using Prirerex;
using UnityEngine;

namespace Test.PR
{
public class UIPageTest : TestCmp<PRPrayerRelationUITest>
{
  public override void MainStart()
  {
    m.debugGUI.AddLabel("UIPageTest");

    m.debugGUI.AddButton("ZoomIn", () =>
    {
    });
    m.debugGUI.AddButton("ZoomOut", () =>
    {
    });
  }
}
}
