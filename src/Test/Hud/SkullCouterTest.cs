/*
 * Drives the skull counter. Set 0 calls SetCounter with 0 and false, the Anim buttons call it with
 * 10 or 20 and true, and StartAnim calls StartAnim directly. The buttons share no state, so any
 * order can be tried, such as setting 10 before starting.
 */
using ValriNex;
using ValriNex.Hud;
using Prirerex;
using UnityEngine;
using Debug = Prirerex.DebugEx;

namespace Test.Hud {
/// <summary>
/// スカルカウンターのテスト
/// </summary>
public class SkullCouterTest : TestCmp<HudTest>
{
	//======================================================================
	//	The follow are Function.
	//======================================================================
	public SkullCouterTest ()
	{
	}

	public override void MainStart()
    {
        this.m.debugGUI.AddLabel("SkullCouterTest");
        
        this.m.debugGUI.AddButton("Set 0", () =>
        {
            this.m.hudRoot.skullCounter.SetCounter(0, false);
        });

        this.m.debugGUI.AddButton("Anim 10", () =>
        {
            this.m.hudRoot.skullCounter.SetCounter(10, true);
        });

        this.m.debugGUI.AddButton("Anim 20", () =>
        {
            this.m.hudRoot.skullCounter.SetCounter(20, true);
        });

        this.m.debugGUI.AddButton("StartAnim ", () =>
        {
            this.m.hudRoot.skullCounter.StartAnim();
        });
	}
}
}
