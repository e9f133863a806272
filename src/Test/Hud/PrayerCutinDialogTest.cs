/*
 * Shows the prayer cut-in dialog for each dialog type, either with a prayer from GetPrayerInfo or
 * with null in place of the prayer. Every press makes a new dialog with an empty completion
 * callback. While useShirushi is true, GetPrayerInfo returns one fixed prayer. Otherwise it steps
 * prayerIndex through DefPrayer.masterTable, with one extra null slot per cycle.
 */
using System;
using ValriNex;
using ValriNex.Hud;
using Prirerex;
using UnityEngine;
using Debug = Prirerex.DebugEx;

namespace Test.Hud {
/// <summary>
/// 祈り人カットインのテスト
/// </summary>
public class PrayerCutinDialogTest : TestCmp<HudTest>
{
    //次に見る祈り人のインデックス
    int prayerIndex = 0;

    /// <summary>
    /// 使用するかどうか
    /// </summary>
    public bool useShirushi = true;

    //======================================================================
	//	The follow are Function.
	//======================================================================
	public PrayerCutinDialogTest ()
	{
	}

	public override void MainStart()
	{
        this.m.debugGUI.AddLabel("祈り人カットイン");

        this.m.debugGUI.AddButton("祈り人ドロップ時", ()=> {ShowDialog(HudPrayerCutinDialog.DialogType.Drop);});

        this.m.debugGUI.AddButton("復活", ()=> {ShowDialog(HudPrayerCutinDialog.DialogType.Revival);});
        this.m.debugGUI.AddButton("復活(祈り人なし)", ()=> {ShowDialogNoPrayer(HudPrayerCutinDialog.DialogType.Revival);});

        this.m.debugGUI.AddButton("HPが残り少ない", ()=> {ShowDialog(HudPrayerCutinDialog.DialogType.HPShort);});
        this.m.debugGUI.AddButton("HPが残り少ない(祈り人なし)", ()=> {ShowDialogNoPrayer(HudPrayerCutinDialog.DialogType.HPShort);});

        this.m.debugGUI.AddButton("残り時間が残り少ない", ()=> {ShowDialog(HudPrayerCutinDialog.DialogType.RemainTimeShort);});
        this.m.debugGUI.AddButton("残り時間が残り少ない(祈り人なし)", ()=> {ShowDialogNoPrayer(HudPrayerCutinDialog.DialogType.RemainTimeShort);});

        this.m.debugGUI.AddButton("スカルタワー破壊完了", ()=> {ShowDialog(HudPrayerCutinDialog.DialogType.CrashSkullTower);});
        this.m.debugGUI.AddButton("スカルタワー破壊完了(祈り人なし)", ()=> {ShowDialogNoPrayer(HudPrayerCutinDialog.DialogType.CrashSkullTower);});
    }
    /// <summary>
    /// ダイアログ表示
    /// </summary>
    private void ShowDialog( HudPrayerCutinDialog.DialogType type)
    {   
        HudPrayerCutinDialog dialog = HudPrayerCutinDialog.MakeDialog(type);
        dialog.Show(this.m.hudRoot.dialogParent, this.m.characterDataMaker, this.m.soundMaker, GetPrayerInfo(), ()=>
        {
            return;
        });
    }
    /// <summary>
    /// ダイアログ表示
    /// </summary>
    private void ShowDialogNoPrayer( HudPrayerCutinDialog.DialogType type)
    {   
        HudPrayerCutinDialog dialog = HudPrayerCutinDialog.MakeDialog(type);
        // Passing null for the prayer info covers the no-prayer variant of the same dialog type.
        dialog.Show(this.m.hudRoot.dialogParent, this.m.characterDataMaker, this.m.soundMaker, null, ()=>
        {
            return;
        });
    }
    /// <summary>
    /// 次の祈り人情報
    /// </summary>
    private PrayerInfo GetPrayerInfo()
    {
        // While this public flag stays true, every call returns the same fixed prayer and
        // prayerIndex never moves.
        if(useShirushi)
        {
            return m.actionData.MakePrayerInfo("10051_0", -1);
        }
        
        // The modulus is Count + 1, so one slot past the table yields null. With Count 3 and
        // prayerIndex starting at 0, successive calls give indexes 1, 2, then null, then 0, 1 and
        // so on.
        prayerIndex = (prayerIndex+1) % (DefPrayer.masterTable.Count + 1);
        //一回無しも
        if(prayerIndex >= DefPrayer.masterTable.Count) return null;

        // Only indexes below Count reach this line, so the table lookup stays in range.
        return m.actionData.MakePrayerInfo(DefPrayer.masterTable[prayerIndex].prayerID, -1);
    }
}
}
