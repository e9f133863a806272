/*
 * Drives the on-screen message flow of a normal quest and stays inactive for other quest types.
 * Start shows the briefing dialog after a wait of 2, and confirming the briefing asks the logic to
 * start the remaining-time countdown. Each time-extension event opens a dialog with the added
 * seconds, replacing any such dialog still up. A result plays the clear intro and shows a clear,
 * failure or retreat dialog, then runs the end report, the end skits and the result screen before
 * ending the service. End destroys any dialogs still held, unsubscribes both events and clears the
 * result, skit and timer helpers.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex
{
    public class MessageCtlNormalQuest : Ctl
    {
        HudQuestStartEndDialog questStartDialog;//武装選択ダイアログ
        HudQuestStartEndDialog questEndDialog;//終了ダイアログ
        HudExtendTimeDialog extendTimeDialog;//延長ダイアログ

        //終了時演出スキット
        QuestEndSkitShow questEndSkitShow;

        //タイマー
        LogicWaitTimer waitTimer;

        //リザルト
        ValriNex.Result.ResultCtl resultCtl;

        public MessageCtlNormalQuest()
        {
            waitTimer = new LogicWaitTimer();
            resultCtl = new ValriNex.Result.ResultCtl();
            questEndSkitShow = new QuestEndSkitShow();
        }

        public override void Ready()
        {
            // The same quest-type test guards Ready, Start and End, keeping subscription and
            // teardown paired.
            if (Logic.status.questType != QuestType.Normal)
            {
                return;
            }

            //イベント
            Logic.logicEvent.onResult += OnQuestLogicResult;//クエスト終了
            Logic.logicEvent.onExtendTime += OnExtendTime;
        }

        public override void Start()
        {
            if (Logic.status.questType != QuestType.Normal)
            {
                return;
            }

            waitTimer.Start(2, (_n)
                =>
                {
                    //ブリーフィングダイアログ
                    questStartDialog = HudQuestStartEndDialog.MakeDialog(QuestType.Normal, HudQuestStartEndDialog.DialogType.Start);

                    questStartDialog.Show(
                        Context.hud.dialogParent,
                        Service.serviceAsset.characterDataMaker,
                        Service.serviceAsset.soundMaker,
                        Logic.status.shiftPrayer,
                        this.OnEndQuestStartDialog);
                }
             );
        }

        public override void End()
        {
            if (Logic.status.questType != QuestType.Normal)
            {
                return;
            }

            //武装選択ダイアログ
            if (questStartDialog != null)
            {
                questStartDialog.HideAndDestroy();
                questStartDialog = null;
            }

            //クエスト終了ダイアログ
            if (questEndDialog != null)
            {
                questEndDialog.HideAndDestroy();
                questEndDialog = null;
            }

            //延長ダイアログ
            if (extendTimeDialog != null)
            {
                extendTimeDialog.HideAndDestroy();
                extendTimeDialog = null;
            }

            questEndSkitShow.Clear();

            //イベントの破棄
            Logic.logicEvent.onResult -= OnQuestLogicResult;
            Logic.logicEvent.onExtendTime -= OnExtendTime;

            resultCtl.Clear();

            waitTimer.Clear();
        }

        /// <summary>
        /// ブリーフィングで確定を押したとき
        /// </summary>
        void OnEndQuestStartDialog()
        {
            // Dropping the reference here means End will not call HideAndDestroy on the briefing
            // once it has been confirmed.
            questStartDialog = null;

            //カウントダウン開始報告
            Logic.request.StartRemainTimeCountDown();

        }

        void OnExtendTime(float second)
        {
            //延長ダイアログ
            if (extendTimeDialog != null)
            {
                extendTimeDialog.HideAndDestroy();
                extendTimeDialog = null;
            }
            // No close callback is given, so nothing in this class waits on the extension dialog.
            extendTimeDialog = HudExtendTimeDialog.MakeDialog();
            extendTimeDialog.Show(
                Context.hud.dialogParent,
                Service.serviceAsset.soundMaker,
                second,
                null);
        }

        void OnQuestLogicResult()
        {
            //クリアイントロ
            Prirerex.SoundUtil.NextBGM(Service.serviceAsset.soundMaker.GetBGM(
                "CLEAR_INTRO"),
                false);

            switch (Logic.status.gameResult.resultReason)
            {
                case ResultReason.Clear:
                    questEndDialog = HudQuestStartEndDialog.MakeDialog(QuestType.Normal, HudQuestStartEndDialog.DialogType.Clear);
                    break;
                case ResultReason.Dead:
                // A timeout is treated as a failure and shares the failure dialog with death.
                case ResultReason.TimeOut:
                    questEndDialog = HudQuestStartEndDialog.MakeDialog(QuestType.Normal, HudQuestStartEndDialog.DialogType.Failure);
                    break;
                case ResultReason.Retreat:
                    questEndDialog = HudQuestStartEndDialog.MakeDialog(QuestType.Normal, HudQuestStartEndDialog.DialogType.Retreat);
                    break;
                default:
                    Log.Error("UnknownType reason:{0}", Logic.status.gameResult.resultReason);
                    break;
            }

            // Only a retreat pauses the game while the end dialog is on screen; for clear, death
            // or timeout the pause comes when the dialog is closed.
            if (Logic.status.gameResult.resultReason == ResultReason.Retreat)
            {
                Service.internalRequest.Pause();
            }

            questEndDialog.Show(
                Context.hud.dialogParent,
                Service.serviceAsset.characterDataMaker,
                Service.serviceAsset.soundMaker,
                Logic.status.shiftPrayer, this.OnEndNormalQuestEndDialog);

        }

        void OnEndNormalQuestEndDialog()
        {
            // Closing the end dialog fades the music, pauses and starts the end report, whose
            // callback moves on to the skits.
            SoundUtil.FadeOutBGM(-1);

            Service.internalRequest.Pause();
            Service.internalRequest.StartGameEndReport(OnEndGameEndReport);
        }

        void OnEndGameEndReport()
        {
            // The looping clear music and the result screen begin only after every end skit has
            // been shown.
            questEndSkitShow.Show(() =>
            {
                //クリアループ
                Prirerex.SoundUtil.PlayBGM(Service.serviceAsset.soundMaker.GetBGM(
                    "CLEAR_LOOP"),
                    true);
                resultCtl.Start(
                    Context.hud.resultRoot,
                    Service.serviceAsset.characterDataMaker,
                    Service.serviceAsset.soundMaker,
                    Logic.status.gameResult,
                    OnEndResult
                );
            });
        }

        void OnEndResult()
        {
            // Ends the service with a game-end result once the result screen calls back.
            ServiceResult reuslt = new ServiceResult();
            reuslt.SetGameEnd();
            Service.internalRequest.ServiceEnd(reuslt);
        }

    }
}
