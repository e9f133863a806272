/*
 * Registers five debug buttons. Each one builds a new wave-end dialog for a fixed wave number (1,
 * 5, 10, 15 or 99) and shows it with a no-op completion callback.
 */
using System;
using ValriNex;
using Prirerex;
using UnityEngine;
using Debug = Prirerex.DebugEx;
using Random = System.Random;

namespace Test.Hud
{
/// <summary>
/// 第N波撃破テスト
/// </summary>
public class EnemyWaveEndDialogTest : TestCmp<HudTest>
{
	public EnemyWaveEndDialogTest()
	{
	}

	public override void MainStart()
	{
        this.m.debugGUI.AddLabel("第N波撃破");
        this.m.debugGUI.AddButton("1波撃破", () =>{ this.ShowEnemyWaveEndDialog(1);});
        this.m.debugGUI.AddButton("5波撃破", () =>{ this.ShowEnemyWaveEndDialog(5);});
        this.m.debugGUI.AddButton("10波撃破", () =>{ this.ShowEnemyWaveEndDialog(10);});
        this.m.debugGUI.AddButton("15波撃破", () =>{ this.ShowEnemyWaveEndDialog(15);});
        this.m.debugGUI.AddButton("99波撃破", () =>{ this.ShowEnemyWaveEndDialog(99);});
	}

    private void ShowEnemyWaveEndDialog(int n)
    {
        HudEnemyWaveEndDialog dlg = HudEnemyWaveEndDialog.MakeDialog();
        // The sound source here comes from Service.serviceAsset, not from m. No reference to the
        // dialog is kept, so every press makes another one.
        dlg.Show(this.m.hudRoot.dialogParent, Service.serviceAsset.soundMaker, n, ()=>{});
    }
}
}
