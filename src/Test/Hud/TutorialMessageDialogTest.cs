/*
 * Shows a tutorial message dialog with a fixed three-line message, held in a field so that only
 * one dialog is made.
 */
using ValriNex;
using ValriNex.Hud;
using Prirerex;
using UnityEngine;
using Debug = Prirerex.DebugEx;

namespace Test.Hud {
/// <summary>
/// チュートリアル用ダイアログのテスト
/// </summary>
public class TutorialMessageDialogTest : TestCmp<HudTest>
{
	//======================================================================
	//	The follow are Function.
	//======================================================================
	public TutorialMessageDialogTest ()
	{
	}
    private HudTutorialMessageDialog dialog = null;

	public override void MainStart()
	{
        this.m.debugGUI.AddLabel("チュートリアル用ダイアログ");

        this.m.debugGUI.AddButton("表示", () =>
        {
            // This class never resets the field to null, so after the first press every later
            // press returns here and no second dialog is made.
            if(dialog != null) return;
            dialog = HudTutorialMessageDialog.MakeDialog();
            // The message is built up with newline separators: an opening line ending in a brace,
            // a line of sample text, and a closing brace line.
            string message = string.Empty;
            message += "message {\n";
            message += "あいうえお\n";
            message += "}\n";
            dialog.Show(this.m.hudRoot.dialogParent, message, ()=>{});
        });
	}
}
}
