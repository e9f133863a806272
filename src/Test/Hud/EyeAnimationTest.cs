/*
 * Registers three debug buttons that call the eye animation on m.hudRoot.eye directly: open, close
 * and the time-extend animation. No state is kept here, so the buttons can be pressed in any
 * order.
 */
using ValriNex;
using ValriNex.Hud;
using Prirerex;
using UnityEngine;
using Debug = Prirerex.DebugEx;

namespace Test.Hud {
/// <summary>
/// 目玉アニメーションのテスト
/// </summary>
public class EyeAnimationTest : TestCmp<HudTest>
{
	//======================================================================
	//	The follow are Function.
	//======================================================================
	public EyeAnimationTest ()
	{
	}

	public override void MainStart()
    {
        this.m.debugGUI.AddLabel("目玉");

        this.m.debugGUI.AddButton("開く", () =>
        {
            this.m.hudRoot.eye.eyeAnim.EyeOpen();
        });

        this.m.debugGUI.AddButton("閉じる", () =>
        {
            this.m.hudRoot.eye.eyeAnim.EyeClose();
        });

        this.m.debugGUI.AddButton("時間増加", () =>
        {
            this.m.hudRoot.eye.eyeAnim.EyeTimeExtend();
        });
	}
}
}
