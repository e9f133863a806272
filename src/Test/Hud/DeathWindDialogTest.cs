/*
 * Adds a label and two buttons that show and remove one death-wind dialog. Both button handlers
 * share the local dialog variable, which is null whenever no dialog is up.
 */
using ValriNex;
using ValriNex.Hud;
using Prirerex;
using UnityEngine;
using Debug = Prirerex.DebugEx;

namespace Test.Hud {
/// <summary>
/// 時間切れダメージダイアログのテスト
/// </summary>
public class DeathWindDialogTest : TestCmp<HudTest>
{
	//======================================================================
	//	The follow are Function.
	//======================================================================
	public DeathWindDialogTest ()
	{
	}

	public override void MainStart()
	{
        HudDeathWindDialog dialog = null;

        this.m.debugGUI.AddLabel("時間切れダメージダイアログ");

        this.m.debugGUI.AddButton("表示", () =>
        {
            // Repeat presses do nothing while a dialog is shown, so at most one exists at a time.
            if(dialog != null) return;
            dialog = HudDeathWindDialog.MakeDialog();
            dialog.Show(this.m.hudRoot.dialogParent, this.m.soundMaker);
        });

        this.m.debugGUI.AddButton("非表示", () =>
        {
            if(dialog == null) return;
            dialog.HideAndDestroy();
            // Clearing the shared reference lets the show button build a fresh dialog on its next
            // press.
            dialog = null;
        });
	}
}
}
