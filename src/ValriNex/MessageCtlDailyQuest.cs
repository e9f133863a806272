/*
 * Drives the on-screen message flow of a daily quest, and does nothing when the quest type is
 * anything else. Ready subscribes to the wave-end, battle-cry and result events of the logic.
 * Start shows the start dialog after a wait of 2, and closing that dialog asks the logic to begin
 * the remaining-time countdown. A result then chains through the end dialog, a music fade, a pause
 * and the end report, the end skits, the result screen, and finally a service-end request. End
 * destroys every dialog it still holds, unsubscribes the same three events and clears the timer,
 * result and skit helpers.
 */
using UnityEngine;
using System;
using Prirerex;

namespace ValriNex
{
    /// <summary>
    /// Holds at most one dialog of each kind at a time; each field is nulled when its dialog is
    /// destroyed, so End and the handlers can test it before cleanup.
    /// </summary>
    public class MessageCtlDailyQuest : Ctl
    {
        HudQuestStartEndDialog questStartDialog;//武装選択ダイアログ
        HudQuestStartEndDialog questEndDialog;//終了ダイアログ
        HudEnemyWaveEndDialog enemyWaveEndDialog;//敵を倒し終わったダイアログ

        //終了時演出スキット
        QuestEndSkitShow questEndSkitShow;

        //タイマー
        LogicWaitTimer waitTimer;

        //リザルト
        ValriNex.Result.ResultCtl resultCtl;

        public MessageCtlDailyQuest()
        {
            waitTimer = new LogicWaitTimer();
            resultCtl = new ValriNex.Result.ResultCtl();
            questEndSkitShow = new QuestEndSkitShow();
        }

        public override void Ready()
        {
            // Ready, Start and End all repeat this check, so for other quest types no event is
            // subscribed and nothing is torn down.
            if (IsDailyQuest() == false)
            {
                return;
            }


            //イベント
            Logic.logicEvent.onEnemyWaveEnd += OnEnemyWaveEnd;
            Logic.logicEvent.onResult += OnResult;
            Logic.logicEvent.onBattleCry += OnBattleCry;
        }

        public override void Start()
        {
            if (IsDailyQuest() == false)
            {
                return;
            }

            // The dialog is created only inside the timer callback, so questStartDialog stays null
            // until then, which the null check in End allows for.
            waitTimer.Start(2, (_n)
                =>
                {
                    //出撃準備ダイアログ
                    questStartDialog = HudQuestStartEndDialog.MakeDialog(QuestType.Daily, HudQuestStartEndDialog.DialogType.Start);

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
            if (IsDailyQuest() == false)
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

            //敵を倒し終わったダイアログ
            if (enemyWaveEndDialog != null)
            {
                enemyWaveEndDialog.HideAndDestroy();
                enemyWaveEndDialog = null;
            }

            questEndSkitShow.Clear();

            //イベントの破棄
            Logic.logicEvent.onResult -= OnResult;
            Logic.logicEvent.onEnemyWaveEnd -= OnEnemyWaveEnd;
            Logic.logicEvent.onBattleCry -= OnBattleCry;

            resultCtl.Clear();

            waitTimer.Clear();
        }

        //出撃準備ダイアログ終了
        void OnEndQuestStartDialog()
        {
            //カウントダウン開始報告
            Logic.request.StartRemainTimeCountDown();
        }
        //BattleCry
        void OnBattleCry(Action end)
        {
            // The battle cry is acknowledged only after the same wait of 2; the end callback from
            // the logic, when one is given, is what lets the logic continue.
            waitTimer.Start(2, (_n)
                =>
                {
                    if (end != null)
                        end();
                }
             );
        }

        //Wave終了
        void OnEnemyWaveEnd(int n, Action end)
        {

            // A second wave end while a dialog is still up replaces that dialog, so only one
            // wave-end dialog exists at a time.
            if (enemyWaveEndDialog != null)
            {
                enemyWaveEndDialog.HideAndDestroy();
                enemyWaveEndDialog = null;
            }

            enemyWaveEndDialog = HudEnemyWaveEndDialog.MakeDialog();
            // n, the wave number from the event, is passed straight to the dialog; the logic's end
            // callback runs only when the dialog calls back, and a null callback is skipped.
            enemyWaveEndDialog.Show(
                Context.hud.dialogParent,
                Service.serviceAsset.soundMaker,
            n,
            ()
                =>
                {
                    if (end != null)
                        end();
                }
            );
        }

        void OnResult()
        {
            //クリアイントロ
            Prirerex.SoundUtil.NextBGM(Service.serviceAsset.soundMaker.GetBGM(
                "CLEAR_INTRO"),
                false);

            // Daily quests have no TimeOut case here, so that reason falls to default. The error
            // is logged and the end dialog is skipped, going straight on to the end report.
            switch (Logic.status.gameResult.resultReason)
            {
                // Each known reason picks the matching end dialog type; the dialog is shown after
                // the switch, with OnEndQuestEndDialog as its close callback.
                case ResultReason.Clear:
                    questEndDialog = HudQuestStartEndDialog.MakeDialog(QuestType.Daily, HudQuestStartEndDialog.DialogType.Clear);
                    break;
                case ResultReason.Dead:
                    questEndDialog = HudQuestStartEndDialog.MakeDialog(QuestType.Daily, HudQuestStartEndDialog.DialogType.Failure);
                    break;
                case ResultReason.Retreat:
                    questEndDialog = HudQuestStartEndDialog.MakeDialog(QuestType.Daily, HudQuestStartEndDialog.DialogType.Retreat);
                    break;
                default:
                    Log.Error("UnknownType reason:{0}", Logic.status.gameResult.resultReason);
                    OnEndQuestEndDialog();
                    return;
            }
            questEndDialog.Show(
                Context.hud.dialogParent,
                Service.serviceAsset.characterDataMaker,
                Service.serviceAsset.soundMaker,
                Logic.status.shiftPrayer, this.OnEndQuestEndDialog);
        }

        void OnEndQuestEndDialog()
        {
            // Fades out the intro track started in OnResult before the game pauses and the end
            // report starts; OnEndGameEndReport is passed as the callback for that report.
            SoundUtil.FadeOutBGM(-1);

            //ゲーム終了報告
            Service.internalRequest.Pause();
            Service.internalRequest.StartGameEndReport(OnEndGameEndReport);

        }

        void OnEndGameEndReport()
        {

            // The end skits play first; only after the last one closes do the looping clear music
            // and the result screen start, using the stored game result.
            questEndSkitShow.Show(() =>
            {
                //クリアループ
                Prirerex.SoundUtil.NextBGM(Service.serviceAsset.soundMaker.GetBGM(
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
            // Marks the service result as a game end and hands it back, which is the last step of
            // the result chain.
            ServiceResult reuslt = new ServiceResult();
            reuslt.SetGameEnd();
            Service.internalRequest.ServiceEnd(reuslt);
        }

        /// <summary>
        /// Whether the quest is a daily quest.
        /// </summary>
        bool IsDailyQuest()
        {
            return Logic.status.questType == QuestType.Daily;
        }

    }
}
