/*
 * Finds PRPrayerCount under _Test, and each press sets it with the current group, 10 and 1010
 * before moving to the next group.
 */
using Game;
using Prirerex;
using UnityEngine;

namespace Test.PR
{
public class UIPrayerCountTest : TestCmp<PRPrayerRelationUITest>
{
  private PRPrayerCount prayerCount;
  private int group = 1;

  public override void MainStart()
  {
    prayerCount = Util.FindAndGetComponent<PRPrayerCount>(m.goTest, "PrayerCount");

    m.debugGUI.AddButton("set group", () =>
    {
      prayerCount.SetInfo(group, 10, 1010);
      // Cycles the group through 1 to 6: 5 % 6 + 1 = 6, then 6 % 6 + 1 = 1.
      group = group % 6 + 1;
    });
  }

}
}
