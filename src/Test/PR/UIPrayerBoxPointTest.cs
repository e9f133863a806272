/*
 * Holds a PRPrayerBoxPoint field, and MainStart adds no setup or buttons.
 */
using Game;
using Prirerex;
using UnityEngine;

namespace Test.PR
{
public class UIPrayerBoxPointTest : TestCmp<PRPrayerRelationUITest>
{
  private PRPrayerBoxPoint prayerBoxPoint;

  public override void MainStart()
  {
  }
}
}
