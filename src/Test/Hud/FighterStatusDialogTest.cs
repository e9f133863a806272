/*
 * Shows the fighter status dialog for a party built from m.partyID, hiding any dialog this test
 * opened before. The dialog reference lives in a field so that the next press can hide it first.
 */
using ValriNex;
using ValriNex.Hud;
using Prirerex;
using UnityEngine;
using Debug = Prirerex.DebugEx;

namespace Test.Hud {
/// <summary>
/// 戦士ステータスダイアログのテスト
/// </summary>
public class FighterStatusDialogTest : TestCmp<HudTest>
{
    HudFighterStatusDialog dialog = null;
    bool doubleSpeedFlg = false;

    //======================================================================
	//	The follow are Function.
	//======================================================================
	public FighterStatusDialogTest ()
	{
	}

	public override void MainStart()
	{
        this.m.debugGUI.AddLabel("戦士ステータス画面");

        this.m.debugGUI.AddButton("表示", () =>
        {
            if (this.dialog != null) {
                this.dialog.Hide();
                this.dialog = null;
            }

            // A fresh party is built on each press. The first fighter's run, crash, swim and climb
            // are then overwritten with fixed values: one middle, one negative, one high and one
            // low.
            PartyInfo partyInfo = m.actionData.MakePartyInfo(this.m.partyID);
            partyInfo.fighterInfoList[0].fighterParam.run = 50;
            partyInfo.fighterInfoList[0].fighterParam.crash = -10;
            partyInfo.fighterInfoList[0].fighterParam.swim = 100;
            partyInfo.fighterInfoList[0].fighterParam.climb = 5;

            this.dialog = HudFighterStatusDialog.MakeDialog();
            // The button callback ignores which button was pressed.
            this.dialog.Show(this.m.hudRoot.dialogParent, this.m.characterDataMaker, partyInfo.fighterInfoList.ToArray(),
                (HudFighterStatusDialog.Button _button) =>
                {
                    return;
                }
            );
        });
    }
}
}
