/*
 * Creates one fighter arrow, one camera arrow and one enemy arrow when MainStart runs. Buttons add
 * each arrow to the progress gauge and set the fighter arrow's number to 1, 2 or 3. A handler that
 * ignores the clicked arrow is attached to onClickArrow.
 */
using ValriNex;
using ValriNex.Hud;
using Prirerex;
using UnityEngine;
using Debug = Prirerex.DebugEx;

namespace Test.Hud {
/// <summary>
/// プログレスゲージのテスト
/// </summary>
public class ProgressGaugeTest : TestCmp<HudTest>
{
	//======================================================================
	//	The follow are Function.
	//======================================================================
	public ProgressGaugeTest ()
	{
	}

	public override void MainStart()
	{
        // The arrows are made once and captured by the lambdas, so every add press passes the same
        // instance again rather than a new one.
        HudArrow fighter = HudArrow.MakeFighterArrow();
        this.m.debugGUI.AddButton("AddFighterArrow", () =>
        {  
            m.hudRoot.progressGauge.AddArrow(fighter);
        });
        this.m.debugGUI.AddButton("Num1", () =>
        { 
            // The number is set on the fighter arrow whether or not it has been added to the gauge
            // yet.
            fighter.SetNumber(1);
        });
        this.m.debugGUI.AddButton("Num2", () =>
        {  
            fighter.SetNumber(2);
        });
        this.m.debugGUI.AddButton("Num3", () =>
        { 
            fighter.SetNumber(3);
        });

        HudArrow carrow = HudArrow.MakeCameraArrow();
        this.m.debugGUI.AddButton("AddCameraArrow", () =>
        { 
            m.hudRoot.progressGauge.AddArrow(carrow);
        });

        HudArrow earrow = HudArrow.MakeEnemyArrow();
        this.m.debugGUI.AddButton("AddEnemyArrow", () =>
        { 
            m.hudRoot.progressGauge.AddArrow(earrow);
        });


        m.hudRoot.progressGauge.onClickArrow += delegate(HudArrow _arrow)
        {   //何もなし            
            return;
        };
    }
}
}
