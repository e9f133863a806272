/*
 * Exercises the goal member display. MainStart initializes it with the character data maker, and
 * the buttons clear it, add fighters, and start or end the goal-in presentation. The clear button
 * calls Initialize again right after Clear, repeating the setup MainStart did before any fighters
 * are added.
 */
using ValriNex;
using Prirerex;
using UnityEngine;
using Debug = Prirerex.DebugEx;

namespace Test.Hud {
/// <summary>
/// ゴールメンバーのテスト
/// </summary>
public class GoalMemberTest : TestCmp<HudTest>
{
	//======================================================================
	//	The follow are Function.
	//======================================================================
	public GoalMemberTest ()
	{
	}

    public override void MainStart()
    {
        //ゴールメンバーを初期化
        this.m.hudRoot.goalMember.Initialize(m.characterDataMaker);
        
        this.m.debugGUI.AddLabel("ゴールメンバー");

        this.m.debugGUI.AddButton("クリア", () =>
        {   
            m.hudRoot.goalMember.Clear();
            //ゴールメンバーを初期化
            this.m.hudRoot.goalMember.Initialize(m.characterDataMaker);
        });

        this.m.debugGUI.AddButton("追加1", () =>
        {   
            // Each press builds a new fighter info for the fixed ID at FighterPlace.First and adds
            // it. Nothing here prevents adding the same ID twice.
            m.hudRoot.goalMember.AddFighter(m.actionData.MakeFighterInfo("1_0", FighterPlace.First));
        });

        this.m.debugGUI.AddButton("追加2", () =>
        {   
            m.hudRoot.goalMember.AddFighter(m.actionData.MakeFighterInfo("2_0", FighterPlace.First));
        });
        this.m.debugGUI.AddButton("ゴールイン開始", () =>
        {   
            m.hudRoot.goalMember.ShowGoalIn();
        });
        this.m.debugGUI.AddButton("ゴールイン終了", () =>
        {   
            m.hudRoot.goalMember.EndGoalIn();
        });
    }
}
}
