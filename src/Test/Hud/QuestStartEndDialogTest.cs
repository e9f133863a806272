/*
 * Shows the quest start and end dialog for each pairing of quest type (Normal, Daily or Boss) with
 * dialog type (Start, Clear, Retreat or Failure), twelve buttons in all. Each press makes a new
 * dialog and shows it with a prayer from GetPrayerInfo and an empty callback. While useShirushi is
 * true, GetPrayerInfo returns one fixed prayer. Otherwise it counts calls in usePrayer and walks
 * prayerIndex through DefPrayer.masterTable, returning null on some calls.
 */
using System;
using ValriNex;
using ValriNex.Hud;
using Prirerex;
using UnityEngine;
using Debug = Prirerex.DebugEx;

namespace Test.Hud {
/// <summary>
/// 開始・終了ダイアログのテスト
/// </summary>
public class QuestStartEndDialogTest : TestCmp<HudTest>
{
    //次に見る祈り人のインデックス
    int prayerIndex = 0;

    //使用祈り人用
    int usePrayer = 0;

    /// <summary>
    /// 使用するかどうか
    /// </summary>
    public bool useShirushi = true;

    //======================================================================
	//	The follow are Function.
	//======================================================================
	public QuestStartEndDialogTest ()
	{
	}

    public override void MainStart()
    {
        this.m.debugGUI.AddLabel("開始・終了ダイアログ");

        this.m.debugGUI.AddButton("ノーマル 開始", ()=>{ShowDialog(QuestType.Normal, HudQuestStartEndDialog.DialogType.Start);});
        this.m.debugGUI.AddButton("ノーマル クリア", ()=>{ShowDialog(QuestType.Normal, HudQuestStartEndDialog.DialogType.Clear);});
        this.m.debugGUI.AddButton("ノーマル 撤退", ()=>{ShowDialog(QuestType.Normal, HudQuestStartEndDialog.DialogType.Retreat);});
        this.m.debugGUI.AddButton("ノーマル 失敗", ()=>{ShowDialog(QuestType.Normal, HudQuestStartEndDialog.DialogType.Failure);});

        this.m.debugGUI.AddButton("デイリー 開始", ()=>{ShowDialog(QuestType.Daily, HudQuestStartEndDialog.DialogType.Start);});
        this.m.debugGUI.AddButton("デイリー クリア", ()=>{ShowDialog(QuestType.Daily, HudQuestStartEndDialog.DialogType.Clear);});
        this.m.debugGUI.AddButton("デイリー 撤退", ()=>{ShowDialog(QuestType.Daily, HudQuestStartEndDialog.DialogType.Retreat);});
        this.m.debugGUI.AddButton("デイリー 失敗", ()=>{ShowDialog(QuestType.Daily, HudQuestStartEndDialog.DialogType.Failure);});

        this.m.debugGUI.AddButton("ボス 開始", ()=>{ShowDialog(QuestType.Boss, HudQuestStartEndDialog.DialogType.Start);});
        this.m.debugGUI.AddButton("ボス クリア", ()=>{ShowDialog(QuestType.Boss, HudQuestStartEndDialog.DialogType.Clear);});
        this.m.debugGUI.AddButton("ボス 撤退", ()=>{ShowDialog(QuestType.Boss, HudQuestStartEndDialog.DialogType.Retreat);});
        this.m.debugGUI.AddButton("ボス 失敗", ()=>{ShowDialog(QuestType.Boss, HudQuestStartEndDialog.DialogType.Failure);});
    }
	/// <summary>
    /// ダイアログ表示
    /// </summary>
    private void ShowDialog(QuestType questtype, HudQuestStartEndDialog.DialogType type)
    {   
        // MakeDialog receives both enums. The dialog parent, character data maker and sound maker
        // for Show all come from m.
        HudQuestStartEndDialog dialog = HudQuestStartEndDialog.MakeDialog(questtype, type);
        dialog.Show(this.m.hudRoot.dialogParent, this.m.characterDataMaker, this.m.soundMaker,  GetPrayerInfo(), ()=>
        {
            return;
        });
    }
    /// <summary>
    /// 次の祈り人情報
    /// </summary>
    private PrayerInfo GetPrayerInfo()
    {
        // While the public flag is true, usePrayer and prayerIndex are never touched.
        if(useShirushi)
        {
            return m.actionData.MakePrayerInfo("10051_0", -1);
        }

        // The counter is incremented before the check, so the third, sixth, ninth and later such
        // calls return null without advancing prayerIndex.
        this.usePrayer++;
        //３回に１回は祈り人無しで
        if(usePrayer % 3 == 0)
        {
            return null;
        }
        
        // Trace with Count 3: calls 1 and 2 give indexes 1 and 2. Call 3 is null through
        // usePrayer. Call 4 moves to index 3 and is null through the check below. Call 5 gives
        // index 0, and call 6 is null again.
        this.prayerIndex = (this.prayerIndex+1) % (DefPrayer.masterTable.Count + 1);
        //一回無しも
        if(this.prayerIndex >= DefPrayer.masterTable.Count) return null;

        return m.actionData.MakePrayerInfo(DefPrayer.masterTable[prayerIndex].prayerID, -1);
    }
}
}
