/*
 * Waits 60 frames, then reads the stage and its current page and adds buttons that zoom the stage
 * to 1.0 or 0.5.
 */
using Game;
using Prirerex;
using UnityEngine;

namespace Test.PR
{
public class UIPageZoomTest : TestCmp<PRPrayerRelationUITest>
{
  private PRPageFG pageFG;
  private PRStage stage;
  private WaitTimerFrame waitTimer;

  public override void MainStart()
  {
    waitTimer = new WaitTimerFrame();
    // OnInitialize runs from the timer callback, so the stage is read after the wait rather than
    // in MainStart; the callback's argument is ignored.
    waitTimer.Start(60, (_n) =>
    {
      OnInitialize();
    });
  }


  private void OnInitialize()
  {
    pageFG = m.prayerRelationUI.stage.currentPageFG;
    stage = m.prayerRelationUI.stage;

    m.debugGUI.AddLabel("UIPageZoomTest");

    m.debugGUI.AddButton("zoom in", () =>
    {
      stage.Zoom(1.0f);
    });
    m.debugGUI.AddButton("zoom out", () =>
    {
      stage.Zoom(0.5f);
    });
  }
}
}
