/*
 * Declares a stage select dialog test component whose MainStart hook registers no debug controls.
 */
using ValriNex;
using ValriNex.Hud;
using Prirerex;
using UnityEngine;
using Debug = Prirerex.DebugEx;

namespace Test.Hud {
/// <summary>
/// ステージ選択ダイアログのテスト
/// </summary>
public class StageSelectDialogTest : TestCmp<HudTest>
{
	public StageSelectDialogTest ()
	{
	}

	public override void MainStart()
	{
	}
}
}
