/*
 * Offers three debug buttons that each make a new extend-time dialog and show it with an empty
 * callback. No reference is kept, so every press creates another dialog.
 */
using ValriNex;
using ValriNex.Hud;
using Prirerex;
using UnityEngine;
using Debug = Prirerex.DebugEx;

namespace Test.Hud {
/// <summary>
/// 残り時間増加ダイアログのテスト
/// </summary>
public class ExtendTimeDialogTest : TestCmp<HudTest>
{
	public ExtendTimeDialogTest()
	{
	}

	public override void MainStart()
	{
        this.m.debugGUI.AddLabel("残り時間増加ダイアログ");
        this.m.debugGUI.AddButton("1", () =>
        {
            HudExtendTimeDialog dlg = HudExtendTimeDialog.MakeDialog();
            // The float third argument is the amount shown: 1.0f here, and 10f and 99f in the
            // buttons below.
            dlg.Show(this.m.hudRoot.dialogParent, this.m.soundMaker, 1.0f, ()=>{});
        });
        this.m.debugGUI.AddButton("10", () =>
        {
            HudExtendTimeDialog dlg = HudExtendTimeDialog.MakeDialog();
            dlg.Show(this.m.hudRoot.dialogParent, this.m.soundMaker, 10f, ()=>{});
        });
        this.m.debugGUI.AddButton("99", () =>
        {
            HudExtendTimeDialog dlg = HudExtendTimeDialog.MakeDialog();
            dlg.Show(this.m.hudRoot.dialogParent, this.m.soundMaker, 99f, ()=>{});
        });
	}
}
}
