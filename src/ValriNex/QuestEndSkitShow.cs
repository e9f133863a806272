/*
 * Plays the quest-end skit scripts from the game result's reward one after another, with each
 * dialog's close callback showing the next. When the index passes the last script, the stored end
 * action runs once; an empty list runs it immediately. Clear drops the action and destroys any
 * open dialog.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using Prirerex;

namespace ValriNex
{
    //クエスト終了スキット表示
    public class QuestEndSkitShow
    {
        //次のスキット
        int nextSkitIndex;

        //スキットダイアログ
        Game.SkitDialog skitDialog;

        //終了時のコールバック
        Action endAction;

        //延長クエストは表示されるスキットが違う
        List<string> questEndScripts;

        public QuestEndSkitShow()
        {
        }

        //スキットをみせてからのー
        public void Show(Action end)
        {
            endAction = end;
            nextSkitIndex = 0;

            questEndScripts = Logic.status.gameResult.resultReward.questEndScripts;
            ShowNextSkitDialog();
        }

        public void Clear()
        {
            endAction = null;
            nextSkitIndex = 0;
            questEndScripts = null;
            if (skitDialog != null)
            {
                skitDialog.HideAndDestroy();
                skitDialog = null;
            }
        }

        void ShowNextSkitDialog()
        {
            if (skitDialog != null)
            {
                skitDialog.HideAndDestroy();
                skitDialog = null;
            }

            if (questEndScripts.Count <= nextSkitIndex)
            {
                if (endAction != null)
                {
                    // The action is cleared before it is called, so it cannot run twice.
                    Action a = endAction;
                    endAction = null;
                    a();
                }
                return;
            }
            // Post-increment: i is the script to show now, and nextSkitIndex points at the one
            // after it.
            int i = nextSkitIndex++;

            skitDialog = Game.SkitDialog.MakeSkitDialogFromScript(questEndScripts[i]);
            skitDialog.Show(
                Context.hud.dialogParent,
                questEndScripts[i],
                ActionUtil.GetMasterPrayerList,
                () =>
                {
                    ShowNextSkitDialog();

                }
            );

        }
    }
}
