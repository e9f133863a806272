/*
 * Two buttons set the play speed menu to Speed1 or None through SetSpeedType. MainStart also adds
 * a handler that does nothing to the menu's onChange event.
 */
using ValriNex;
using ValriNex.Hud;
using Prirerex;
using UnityEngine;
using Debug = Prirerex.DebugEx;

namespace Test.Hud {
/// <summary>
/// 再生速度切り替えメニューのテスト
/// </summary>
public class PlaySpeedMenuTest : TestCmp<HudTest>
{
	//======================================================================
	//	The follow are Function.
	//======================================================================
	public PlaySpeedMenuTest ()
	{
	}

    public override void MainStart()
    {
        this.m.debugGUI.AddLabel("PlaySpeedMenuTest");
        
        m.debugGUI.AddButton("Set1", () =>
        {
            this.m.hudRoot.playSpeedMenu.SetSpeedType(HudPlaySpeedMenu.SpeedType.Speed1);
        });

        m.debugGUI.AddButton("SetNone", () =>
        {
            this.m.hudRoot.playSpeedMenu.SetSpeedType(HudPlaySpeedMenu.SpeedType.None);
        });

        // Each MainStart call adds another handler, and none is removed here.
        m.hudRoot.playSpeedMenu.onChange += delegate () { /*何もなし*/ };
    }
}
}
