/*
 * Queues prayer cut-in dialogs and shows them one at a time while the game is in progress, pausing
 * the game for each. Requests are stored as entries, and the newest waiting entry is shown next.
 * Closing a dialog starts the next one before resuming, so the pause holds across a run of
 * cut-ins. A result or End drops the queue, destroys the current dialog and resumes as many times
 * as needed to bring the pause count back to zero.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ValriNex
{
    public class PrayerCutinCtl : Ctl
    {
        LogicWaitTimer waitTimer;
        HudPrayerCutinDialog currentDialog;
        List<Entry> entryList;
        //ポーズカウンタ
        int pauseCount;

        //コンストラクタ
        public PrayerCutinCtl()
        {
            entryList = new List<Entry>();
            waitTimer = new LogicWaitTimer();
        }

        public override void Ready()
        {
            Logic.logicEvent.onResult += this.OnResult;
        }

        public override void End()
        {
            Logic.logicEvent.onResult -= this.OnResult;
            ClearAllDialogs();
        }

        void ClearAllDialogs()
        {
            waitTimer.Clear();
            if (currentDialog != null)
            {
                currentDialog.HideAndDestroy();
                currentDialog = null;
            }
            entryList.Clear();

            // Calls Resume until pauseCount reaches 0, so the internal Resume request is sent once
            // however many pauses were taken.
            while (pauseCount > 0)
            {
                Resume();
            }
        }

        public void ShowDrop(PrayerInfo prayer, float wait)
        {
            // The drop cut-in is queued only after the given wait, through the timer callback.
            waitTimer.Start(wait, (_n)
                =>
                {
                    AddDialog(HudPrayerCutinDialog.DialogType.Drop, prayer);
                }
            );
        }
        public void ShowSkillRevival(PrayerInfo prayer)
        {
            AddDialog(HudPrayerCutinDialog.DialogType.Revival, prayer);
        }
        public void ShowHPShort(PrayerInfo prayer)
        {
            AddDialog(HudPrayerCutinDialog.DialogType.HPShort, prayer);
        }
        public void ShowRemainTimeShort(PrayerInfo prayer)
        {
            AddDialog(HudPrayerCutinDialog.DialogType.RemainTimeShort, prayer);
        }
        public void ShowCrashSkullTower(PrayerInfo prayer)
        {
            AddDialog(HudPrayerCutinDialog.DialogType.CrashSkullTower, prayer);
        }

        //種類を指定してダイアログ表示
        void AddDialog(HudPrayerCutinDialog.DialogType type, PrayerInfo prayer)
        {
            // Requests made while the game status is not in play are dropped rather than queued.
            if (Logic.status.gameStatusIsGame == false)
            {
                return;
            }
            Entry e = new Entry();
            e.prayerInfo = prayer;
            e.dialogType = type;
            entryList.Add(e);
            ShowNextDialog();
        }

        void ShowNextDialog()
        {
            if (currentDialog != null
            || entryList.Count <= 0
            || Logic.status.gameStatusIsGame == false)
            {
                return;
            }

            // Takes the last entry, so the most recent request is shown first.
            Entry e = entryList[entryList.Count - 1];
            entryList.RemoveAt(entryList.Count - 1);
            //一度ポーズ
            Pause();

            currentDialog = HudPrayerCutinDialog.MakeDialog(e.dialogType);
            currentDialog.Show(Context.hud.dialogParent
            , Service.serviceAsset.characterDataMaker
            , Service.serviceAsset.soundMaker
            , e.prayerInfo
            , OnEndDialog);
        }

        void OnEndDialog()
        {
            currentDialog = null;
            // The next dialog is shown before Resume, so the count goes from 1 to 2 and back to 1
            // and the game stays paused; with an empty queue it falls to 0 and the game resumes.
            ShowNextDialog();
            Resume();
        }

        void Pause()
        {
            pauseCount++;
            // Only the first pause sends the request; nested pauses just count.
            if (pauseCount == 1)
            {
                Service.internalRequest.Pause();
            }
        }

        void Resume()
        {
            // Resume calls at zero are ignored, which keeps the count from going negative.
            if (pauseCount <= 0)
            {
                return;
            }
            pauseCount--;
            if (pauseCount == 0)
            {
                Service.internalRequest.Resume();
            }

        }

        void OnResult()
        {
            ClearAllDialogs();
        }

        class Entry
        {
            public HudPrayerCutinDialog.DialogType dialogType;
            public PrayerInfo prayerInfo;
        }
    }
}
