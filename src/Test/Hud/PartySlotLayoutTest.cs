/*
 * Registers three debug buttons that write 0, 1 or 2 straight into m.hudRoot.party.selectSlot, so
 * the layout can be checked with each slot selected. Nothing is stored here; each press only
 * overwrites the selection.
 */
using ValriNex;
using ValriNex.Hud;
using Prirerex;
using UnityEngine;
using Debug = Prirerex.DebugEx;

namespace Test.Hud {
/// <summary>
/// パーティスロットのレイアウトテスト
/// </summary>
public class PartySlotLayoutTest : TestCmp<HudTest>
{
	//======================================================================
	//	The follow are Function.
	//======================================================================
	public PartySlotLayoutTest ()
	{
	}

	public override void MainStart()
	{
        this.m.debugGUI.AddLabel("スロットレイアウトテスト");

        this.m.debugGUI.AddButton("select 0", () =>
        {
            this.m.hudRoot.party.selectSlot = 0;
        });

        this.m.debugGUI.AddButton("select 1", () =>
        {
            this.m.hudRoot.party.selectSlot = 1;
        });

        this.m.debugGUI.AddButton("select 2", () =>
        {
            this.m.hudRoot.party.selectSlot = 2;
        });
	}
}
}
