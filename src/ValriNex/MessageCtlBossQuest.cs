/*
 * For boss quests only, runs the start and end presentation. Two timer units after Start the start
 * dialog opens, and closing it starts the remaining-time countdown. On result, the clear-intro BGM
 * plays and an end dialog for clear, failure or retreat is shown. After that dialog, the BGM
 * fades, the game pauses and the end report runs. Then come the end skit, the clear-loop BGM and
 * the result screen; closing the result screen ends the service with a game-end result.
 */
using System;
using UnityEngine;
using Prirerex;
using Game;

namespace ValriNex
{
	public class MessageCtlBossQuest : Ctl
	{
		HudQuestStartEndDialog questStartDialog;
		HudQuestStartEndDialog questEndDialog;
		QuestEndSkitShow questEndSkitShow;
		LogicWaitTimer waitTimer;
		ValriNex.Result.ResultCtl resultCtl;

		public MessageCtlBossQuest()
		{
			waitTimer = new LogicWaitTimer();
			resultCtl = new ValriNex.Result.ResultCtl();
			questEndSkitShow = new QuestEndSkitShow();
		}

		public override void Ready()
		{
			if(!IsBossQuest()) return;

			Logic.logicEvent.onResult += OnQuestLogicResult;
			Logic.logicEvent.onBattleCry += OnBattleCry;
		}
		public override void Start()
		{
			if(!IsBossQuest()) return;

			// The dialog is built inside the wait callback, so questStartDialog stays null until
			// the wait fires.
			waitTimer.Start(2, (int _n)=>{
				questStartDialog = HudQuestStartEndDialog.MakeDialog(QuestType.Boss,
					HudQuestStartEndDialog.DialogType.Start);
				questStartDialog.Show(Context.hud.dialogParent, Service.serviceAsset.characterDataMaker,
					Service.serviceAsset.soundMaker, Logic.status.shiftPrayer, OnEndQuestStartDialog);
			});
		}
		public override void End()
		{
			if(!IsBossQuest()) return;

			if(questStartDialog != null){
				questStartDialog.HideAndDestroy();
				questStartDialog = null;
			}
			if(questEndDialog != null){
				questEndDialog.HideAndDestroy();
				questEndDialog = null;
			}

			Logic.logicEvent.onResult -= OnQuestLogicResult;
			Logic.logicEvent.onBattleCry -= OnBattleCry;
			questEndSkitShow.Clear();
			resultCtl.Clear();
			waitTimer.Clear();
		}

		private void OnBattleCry(Action end)
		{
			// 声連発を防ぐためこのタイミングでスタート
			waitTimer.Start(2, (int _n)=>{
				if(end != null){
					end();
				}
			});
		}
		private void OnEndQuestStartDialog()
		{
			Logic.request.StartRemainTimeCountDown();
		}
		private void OnQuestLogicResult()
		{
			// 演出開始したのでBGMの変更
			SoundUtil.NextBGM(Service.serviceAsset.soundMaker.GetBGM("CLEAR_INTRO"), false);

			// An unknown reason logs and skips the end dialog, going straight to the end report.
			switch(Logic.status.gameResult.resultReason){
			case ResultReason.Clear:
				// クエストメッセージ
				questEndDialog = HudQuestStartEndDialog.MakeDialog(QuestType.Boss,
					HudQuestStartEndDialog.DialogType.Clear);
				break;
			case ResultReason.Dead:
				// クエストメッセージ
				questEndDialog = HudQuestStartEndDialog.MakeDialog(QuestType.Boss,
					HudQuestStartEndDialog.DialogType.Failure);
				break;
			case ResultReason.Retreat:
				// クエストメッセージ
				questEndDialog = HudQuestStartEndDialog.MakeDialog(QuestType.Boss,
					HudQuestStartEndDialog.DialogType.Retreat);
				break;
			default:
				Log.Error("UnknownType reason:{0}", Logic.status.gameResult.resultReason);
				OnEndQuestEndDialog();
				return;
			}

			// Only the three handled reasons reach this line, so questEndDialog is set here.
			questEndDialog.Show(Context.hud.dialogParent,
				Service.serviceAsset.characterDataMaker,
				Service.serviceAsset.soundMaker,
				Logic.status.shiftPrayer,
				OnEndQuestEndDialog);
		}

		private void OnEndQuestEndDialog()
		{
			// クエストクリア演出
			SoundUtil.FadeOutBGM(-1);
			// The game pauses before the end report and is not resumed here; the service ends from
			// OnEndResult.
			Service.internalRequest.Pause();
			Service.internalRequest.StartGameEndReport(OnEndGameEndReport);
		}

		private void OnEndGameEndReport()
		{
			// The result screen starts only when the skit's completion callback runs.
			questEndSkitShow.Show(()=>{
				// リザルト表示
				// BGMを変更
				SoundUtil.NextBGM(Service.serviceAsset.soundMaker.GetBGM("CLEAR_LOOP"), true);
				resultCtl.Start(Context.hud.resultRoot, Service.serviceAsset.characterDataMaker,
					Service.serviceAsset.soundMaker, Logic.status.gameResult, OnEndResult);
			});
		}
		private void OnEndResult()
		{
			var sr = new ServiceResult();
			sr.SetGameEnd();
			Service.internalRequest.ServiceEnd(sr);
		}

		/// <summary>
		/// ボスクエストかどうか判定
		/// </summary>
		/// <returns><c>true</c> if is boss quest; otherwise, <c>false</c>.</returns>
		private bool IsBossQuest()
		{
			return (Logic.status.questType == QuestType.Boss);
		}
	}
}
