/*
 * Shows prayer balloons on the party HUD. SetParty shows the fixed party PARTY4 in the party
 * display. Each Show button picks one prayer button by slot and prayer index and asks it to show a
 * balloon with a randomly chosen message type.
 */
using ValriNex;
using ValriNex.Hud;
using Prirerex;
using UnityEngine;
using Debug = Prirerex.DebugEx;

namespace Test.Hud {
/// <summary>
/// 祈り人のバルーンダイアログのテスト
/// </summary>
public class PrayerBalloonDialogTest : TestCmp<HudTest>
{
    /// <summary>
    /// ダイアログ表示位置
    /// </summary>
    public Vector3 dialogPosition;
    private PrayerBalloonDialog dlg;
    /// <summary>
    /// 繰り返しタイマー
    /// </summary>
    private RepeatTimerSecond repeatTimer;

	//======================================================================
	//	The follow are Function.
	//======================================================================
	public PrayerBalloonDialogTest ()
	{
	}

	public override void MainStart()
	{
        repeatTimer = new RepeatTimerSecond();

        this.m.debugGUI.AddLabel("PrayerBalloonDialogTest");

        this.m.debugGUI.AddButton("SetParty", () =>
        {   
            PartyInfo partyInfo = m.actionData.MakePartyInfo("PARTY4");
            m.hudRoot.party.Show(m.characterDataMaker, partyInfo.fighterInfoList);
        });

        //11
        this.m.debugGUI.AddButton("Show11 Normal", ()=>{ShowBalloon(0, 0);});
        //21
        this.m.debugGUI.AddButton("Show21 Normal", ()=>{ShowBalloon(1, 0);});
        //31~34
        this.m.debugGUI.AddButton("Show31 Normal", ()=>{ShowBalloon(2, 0);});
        // The caption digits are one-based: Show32 maps to slot index 2 and prayer index 1.
        this.m.debugGUI.AddButton("Show32 Normal", ()=>{ShowBalloon(2, 1);});
        this.m.debugGUI.AddButton("Show33 Normal", ()=>{ShowBalloon(2, 2);});
        this.m.debugGUI.AddButton("Show34 Normal", ()=>{ShowBalloon(2, 3);});
    }
    
    private void ShowBalloon(int n1, int n2)
    {   
        // Neither index is checked here, so the shown party must provide slot n1 with a prayer at
        // n2 when the button is pressed.
        PartyPrayer button = this.m.hudRoot.party.fighterSlots[n1].partyPrayers[n2];
        //ランダムのセットのメッセージ
        int rand = ActionUtil.RandomRangeInt(1, 3);
        // The int from ActionUtil.RandomRangeInt(1, 3) is cast straight to
        // PrayerBalloonDialog.MessageType, so the enum members with those numeric values are the
        // ones shown.
        button.ShowBaloon((PrayerBalloonDialog.MessageType)rand);
    }
}
}
