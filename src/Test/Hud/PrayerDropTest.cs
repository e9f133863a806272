/*
 * Feeds the prayer drop display arrays of one, two or three prayer infos built from fixed IDs, and
 * a Clear button empties it through prayerDrop.Clear. Each Prayers button builds a new array on
 * every press and hands the whole set to SetPrayerInfo.
 */
using ValriNex;
using ValriNex.Hud;
using Prirerex;
using UnityEngine;
using Debug = Prirerex.DebugEx;

namespace Test.Hud {
/// <summary>
/// 祈り人ドロップのテスト
/// </summary>
public class PrayerDropTest : TestCmp<HudTest>
{
	//======================================================================
	//	The follow are Function.
	//======================================================================
	public PrayerDropTest ()
	{
	}

	public override void MainStart()
	{
        this.m.debugGUI.AddLabel("PrayerDropTest");

        m.debugGUI.AddButton("Clear", () =>
        {
            m.hudRoot.prayerDrop.Clear();
        });

        m.debugGUI.AddButton("Prayers1", () =>
        {
            // Every prayer in this file is made with the same second argument, -1.
            PrayerInfo[] infos = new PrayerInfo[]{
                m.actionData.MakePrayerInfo("01003_0", -1)
            };
            m.hudRoot.prayerDrop.SetPrayerInfo(infos);
        });

        m.debugGUI.AddButton("Prayers2", () =>
        {
            PrayerInfo[] infos = new PrayerInfo[]{
                m.actionData.MakePrayerInfo("01001_0", -1),
                m.actionData.MakePrayerInfo("01002_0", -1)
            };
            m.hudRoot.prayerDrop.SetPrayerInfo(infos);
        });
        m.debugGUI.AddButton("Prayers3", () =>
        {
            // The three-prayer set is the two-prayer set plus the ID that Prayers1 uses alone, so
            // the three cases overlap.
            PrayerInfo[] infos = new PrayerInfo[]{
                m.actionData.MakePrayerInfo("01001_0", -1),
                m.actionData.MakePrayerInfo("01002_0", -1),
                m.actionData.MakePrayerInfo("01003_0", -1)
            };
            m.hudRoot.prayerDrop.SetPrayerInfo(infos);
        });
    }
}
}
