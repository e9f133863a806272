/*
 * Registers a label and four buttons. Each button calls ShowPrayerSkillDialog with one of the
 * fixed IDs PRAYER1 to PRAYER4. The ID is the only value that differs between the buttons, and no
 * state is kept between presses.
 */
using ValriNex;
using ValriNex.Hud;
using Prirerex;
using UnityEngine;
using Debug = Prirerex.DebugEx;

namespace Test.Hud {
/// <summary>
/// 祈り人のスキル発動ダイアログのテスト
/// </summary>
public class InvokePrayerSkillDialogTest : TestCmp<HudTest>
{
    //======================================================================
	//	The follow are Function.
	//======================================================================
	public InvokePrayerSkillDialogTest ()
	{
	}

	public override void MainStart()
	{
        this.m.debugGUI.AddLabel("InvokePrayerSkillDialogTest");
        this.m.debugGUI.AddButton("PRAYER1", ()=> {ShowPrayerSkillDialog("PRAYER1");});
        this.m.debugGUI.AddButton("PRAYER2", ()=> {ShowPrayerSkillDialog("PRAYER2");});
        this.m.debugGUI.AddButton("PRAYER3", ()=> {ShowPrayerSkillDialog("PRAYER3");});
        this.m.debugGUI.AddButton("PRAYER4", ()=> {ShowPrayerSkillDialog("PRAYER4");});
    }
    private void ShowPrayerSkillDialog(string prayerid)
    {
    }
}
}
