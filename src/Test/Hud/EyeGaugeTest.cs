/*
 * Tests the eye gauge against one HudTestLogicRemainTime object that is created in MainStart and
 * shared by all four buttons. A start button restarts that object at 5 or 10 and hands it to the
 * gauge with MoveStart. The pause button toggles the object's isPause flag, and the last button
 * flips whether the eye button is enabled.
 */
using System;
using ValriNex;
using ValriNex.Hud;
using Prirerex;
using UnityEngine;
using Random = System.Random;
using Debug = Prirerex.DebugEx;

namespace Test.Hud {
/// <summary>
/// 目玉ゲージテスト
/// </summary>
public class EyeGaugeTest : TestCmp<HudTest>
{
	//======================================================================
	//	The follow are Function.
	//======================================================================
	public EyeGaugeTest()
	{
	}

	public override void MainStart()
	{
        HudTestLogicRemainTime remainLogic = new HudTestLogicRemainTime();

        this.m.debugGUI.AddLabel("EyeGaugeTest");

        this.m.debugGUI.AddButton("Start 5.0", () =>
        {
            remainLogic.Start(5);
            // The same logic object is passed on every start, so a second start restarts it rather
            // than creating a new one.
            this.m.hudRoot.eyeGauge.MoveStart(remainLogic);
        });

        this.m.debugGUI.AddButton("Start 10.0", () =>
        {
            remainLogic.Start(10);
            this.m.hudRoot.eyeGauge.MoveStart(remainLogic);
        });

        this.m.debugGUI.AddButton("Pause/Resume", () =>
        {
            remainLogic.isPause = !remainLogic.isPause;
        });

        this.m.debugGUI.AddButton("Disable", ()=>
        {   
            this.m.hudRoot.eye.buttonEnabled = !this.m.hudRoot.eye.buttonEnabled;
        });
	}
}
}
