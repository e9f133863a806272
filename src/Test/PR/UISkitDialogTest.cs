/*
 * Debug GUI test that builds a skit dialog from a small inline script with one message block and
 * shows it with the host's master prayer list.
 */
using UnityEngine;
using Prirerex;
using Game;

namespace Test.PR
{
public class UISkitDialogTest : TestCmp<PRPrayerRelationUITest>
{
	public UISkitDialogTest()
	{
	}

	public override void MainStart()
	{
		m.debugGUI.AddLabel("UISkitDialogTest");

		m.debugGUI.AddButton("Dialog", ()=>{
			string	skit_dbg = "message {\n" + 
										"hogehoge\n" + 	
										"}\n";
			var	skit_dlg = SkitDialog.MakeSkitDialogFromScript(skit_dbg);
			skit_dlg.Show(m.prayerRelationUI.dialogParent, skit_dbg, m.skitData.GetMasterPrayerList, ()=>
			{
			});
		});
	}
}
}
