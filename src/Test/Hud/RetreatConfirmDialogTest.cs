/*
 * A single Pause button makes a new retreat confirm dialog on each press and shows it under the
 * dialog parent. The callback receives which HudRetreatConfirmDialog.Button was chosen and ignores
 * it, so no choice has any effect here.
 */
using ValriNex;
using ValriNex.Hud;
using Prirerex;
using UnityEngine;
using Debug = Prirerex.DebugEx;

namespace Test.Hud {
/// <summary>
/// 撤退確認ダイアログのテスト
/// </summary>
public class RetreatConfirmDialogTest : TestCmp<HudTest>
{
    //======================================================================
	//	The follow are Function.
	//======================================================================
	public RetreatConfirmDialogTest ()
	{
	}

	//ポーズダイアログを表示するテスト
	public override void MainStart()
	{
        this.m.debugGUI.AddLabel("ポーズダイアログ");

        this.m.debugGUI.AddButton("Pause", () =>
        {
            HudRetreatConfirmDialog dialog = HudRetreatConfirmDialog.MakeDialog();
            dialog.Show(this.m.hudRoot.dialogParent, (HudRetreatConfirmDialog.Button _button) =>
            {
                return;
            });
        });
    }
}
}
