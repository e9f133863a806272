/*
 * Shows the quest's start skit scripts in order before play, over a fully opaque gray-out that
 * Ready creates only when scripts exist. Start steps through the scripts, with each dialog's close
 * showing the next. After the last script, or at once when there are none, the dialogs are hidden
 * and onSkitEnd is raised. End hides whatever is still shown.
 */
using UnityEngine;
using System;
using System.Linq;

namespace ValriNex
{
    //クエスト開始時のスキットを見せる
    public class QuestStartSkitCtl : Ctl
    {

        /// <summary>
        /// Raised once the last start skit closes, or on Start when there are no scripts.
        /// </summary>
        public Action onSkitEnd;

        //次のスキット
        int nextSkitIndex;

        //スキットダイアログ
        Game.SkitDialog skitDialog;
        Game.GrayOutDialog grayOutDialog;

        public QuestStartSkitCtl()
        {
        }

        public override void Ready()
        {
            nextSkitIndex = 0;

            if (Logic.status.startSkitScripts.Count > 0)
            {
                //スキットがあるならグレーアウトも
                grayOutDialog = Game.GrayOutDialog.MakeDialog();
                grayOutDialog.SetAlpha(1);
                grayOutDialog.Show(Context.hud.dialogParent);
            }
        }

        public override void Start()
        {
            nextSkitIndex = 0;
            ShowNextSkitDialog();
        }

        public override void End()
        {
            nextSkitIndex = 0;

            HideDialog();
        }

        void ShowNextSkitDialog()
        {
            if (Logic.status.startSkitScripts.Count <= nextSkitIndex)
            {
                // The gray-out is removed here together with the final skit dialog, so it stays up
                // between skits.
                HideDialog();

                if (onSkitEnd != null)
                    onSkitEnd();

                return;
            }

            if (skitDialog != null)
            {
                skitDialog.HideAndDestroy();
                skitDialog = null;
            }
            int i = nextSkitIndex++;
            skitDialog = Game.SkitDialog.MakeSkitDialogFromScript(Logic.status.startSkitScripts[i]);
            skitDialog.Show(
                Context.hud.dialogParent,
                Logic.status.startSkitScripts[i],
                ActionUtil.GetMasterPrayerList,
                () =>
                {
                    ShowNextSkitDialog();
                }
            );

        }

        void HideDialog()
        {
            if (skitDialog != null)
            {
                skitDialog.HideAndDestroy();
                skitDialog = null;
            }

            if (grayOutDialog != null)
            {
                grayOutDialog.HideAndDestroy();
                grayOutDialog = null;
            }
        }
    }
}
