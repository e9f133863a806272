/*
 * Two buttons each build a normal remain-time dialog with MakeDialogNormal and show it under the
 * dialog parent with the value 1 or 10 and an empty callback. No reference is kept, so every press
 * makes another dialog.
 */
using ValriNex;
using ValriNex.Hud;
using Prirerex;
using UnityEngine;
using Debug = Prirerex.DebugEx;

namespace Test.Hud {
/// <summary>
/// 残り時間ダイアログのテスト
/// </summary>
public class RemainTimeDialogTest : TestCmp<HudTest>
{
	//======================================================================
	//	The follow are Function.
	//======================================================================
	public RemainTimeDialogTest ()
	{
	}

	public override void MainStart()
	{
        this.m.debugGUI.AddLabel("残り時間ダイアログ");
        this.m.debugGUI.AddButton("ノーマル 1", ()=>
        {   
            HudRemainTimeDialog dlg = HudRemainTimeDialog.MakeDialogNormal();
            dlg.Show(this.m.hudRoot.dialogParent, 1, ()=>{});
        });
        this.m.debugGUI.AddButton("ノーマル 10", ()=>
        {   
            HudRemainTimeDialog dlg = HudRemainTimeDialog.MakeDialogNormal();
            dlg.Show(this.m.hudRoot.dialogParent, 10, ()=>{});
        });
	}
}
}
