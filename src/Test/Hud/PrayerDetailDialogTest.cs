/*
 * One button makes a new prayer detail dialog and shows it under the dialog parent at
 * Vector3.zero. It passes the prayer built from the fixed ID PRAYER1, a true flag and the
 * character data maker. Each press replaces the local dlg reference without hiding the previous
 * dialog.
 */
using ValriNex;
using ValriNex.Hud;
using Prirerex;
using UnityEngine;
using Debug = Prirerex.DebugEx;

namespace Test.Hud {
/// <summary>
/// 祈り人説明ダイアログのテスト
/// </summary>
public class PrayerDetailDialogTest : TestCmp<HudTest>
{
	//======================================================================
	//	The follow are Function.
	//======================================================================
	public PrayerDetailDialogTest ()
	{
	}

	//説明を表示するダイアログテスト
	public override void MainStart()
	{
        PrayerDetailDialog dlg = null;

        this.m.debugGUI.AddLabel("祈り人説明ダイアログ");

        this.m.debugGUI.AddButton("Show1", () =>
        {
            dlg = PrayerDetailDialog.MakeDialog();
            PrayerInfo info = m.actionData.MakePrayerInfo("PRAYER1", -1);
            dlg.Show(this.m.hudRoot.dialogParent, Vector3.zero, info, true, this.m.characterDataMaker);
        });

        this.m.debugGUI.AddButton(string.Empty, () =>
        {
        });
	}
}
}
