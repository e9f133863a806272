/*
 * Drives the party HUD from one party, built once in MainStart from m.partyID. SetPartyInfo shows
 * that party and sets setFlg, and Clear clears the display and resets the flag. The two HP buttons
 * change the first fighter's HP by step and push it to slot 0 with UpdateUI. The step buttons
 * change step, which starts at 10, and rename both buttons to show the new value.
 */
using ValriNex;
using ValriNex.Hud;
using Prirerex;
using UnityEngine;
using Debug = Prirerex.DebugEx;

namespace Test.Hud {
/// <summary>
/// パーティのテスト
/// </summary>
public class PartyTest : TestCmp<HudTest>
{
    private PartyInfo partyInfo;
    
    //数値操作用
    private bool setFlg = false;
    /// <summary>
    /// This is the amount the HP buttons add or remove. The step buttons can take it to zero or
    /// below, and then HPUp lowers HP while HPDown raises it.
    /// </summary>
    private int step = 10;

	//======================================================================
	//	The follow are Function.
	//======================================================================
	public PartyTest ()
	{
	}

	public override void MainStart()
	{
        this.m.debugGUI.AddLabel("PartyTest");
        
        //パーティを作成
        partyInfo = m.actionData.MakePartyInfo(this.m.partyID);

        this.m.debugGUI.AddButton("SetPartyInfo", () =>
        {    //パーティ情報をセット
            m.hudRoot.party.Show(m.characterDataMaker, partyInfo.fighterInfoList);
            this.setFlg = true;
        });

        this.m.debugGUI.AddButton("Clear", () =>
        {    //クリア
            m.hudRoot.party.Clear();
            this.setFlg = false;
        });

        //スロットのアニメを起動
        this.m.debugGUI.AddButton("HPUpAnimation", () =>
        {    
            // The update is skipped until SetPartyInfo has been pressed, and again after Clear, so
            // slot 0 is only updated while the party is shown.
            if (!setFlg) return;

            FighterInfo info = partyInfo.fighterInfoList[0];
            // For example, with hp 95, maxHP 100 and step 10, Util.Clamp receives 105 with bounds
            // 0 and 100.
            info.hp = Util.Clamp(info.hp + step, 0, info.maxHP);
            m.hudRoot.party.fighterSlots[0].UpdateUI(info);
        });
        this.m.debugGUI.AddButton("HPDownAnimation", () =>
        {   
            if (!setFlg) return;
            
            FighterInfo info = partyInfo.fighterInfoList[0];
            info.hp = Util.Clamp(info.hp - step, 0, info.maxHP);
            m.hudRoot.party.fighterSlots[0].UpdateUI(info);
        });

        // The lambdas capture both indices as variables, so each handler reads the value AddButton
        // assigns later. btnIndex2 is still 0 when the first lambda is created, but it is set
        // before any click.
        int btnIndex1 = 0;
        int btnIndex2 = 0;
        btnIndex1 = this.m.debugGUI.AddButton("Up Step", () =>
        {
            this.step++;
            this.m.debugGUI.SetButtonCaption(btnIndex1, "Up Step " + this.step);
            this.m.debugGUI.SetButtonCaption(btnIndex2, "Down Step " + this.step);
        });
        btnIndex2 = this.m.debugGUI.AddButton("Down Step", () =>
        {
            this.step--;
            this.m.debugGUI.SetButtonCaption(btnIndex1, "Up Step " + this.step);
            this.m.debugGUI.SetButtonCaption(btnIndex2, "Down Step " + this.step);
        });
	}
}
}
