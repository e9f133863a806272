/*
 * Finds the PRPrayerBox under _Test and adds buttons to load successive owned-prayer entries into
 * it. Other buttons show the not-owned state at evolution 0 or 1, or clear the box.
 */
using Game;
using Prirerex;
using UnityEngine;

namespace Test.PR
{
public class UIPrayerBoxTest : TestCmp<PRPrayerRelationUITest>
{
  private PRPrayerBox prayerBox;
  private int index;

  public override void MainStart()
  {
    m.SetTestActive(true);
    prayerBox = Util.FindAndGetComponent<PRPrayerBox>(m.goTest, "_PrayerBox/PrayerBox");

    // index is raised once before any press, so the first load uses entry 1 and the next uses
    // entry 2. Past the end of the list, HasPrayerInfoAt returns null and that null is passed to
    // LoadStart.
    ++index;

    m.debugGUI.AddLabel("PrayerBoxTest");

    m.debugGUI.AddButton("ロード1", () =>
    {
      prayerBox.LoadStart(m.HasPrayerInfoAt(index), false);
      ++index;
    });
    m.debugGUI.AddButton("もってないevo:0", () =>
    {
      prayerBox.SetNoHas(0);
    });
    m.debugGUI.AddButton("もってないevo:1", () =>
    {
      prayerBox.SetNoHas(1);
    });

    m.debugGUI.AddButton("クリア", () =>
    {
      prayerBox.Clear();
    });

  }

}
}
