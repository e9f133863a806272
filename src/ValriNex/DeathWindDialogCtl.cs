/*
 * For normal quests only, polls every 0.1 logic-timer units while the game is running. It shows
 * the death-wind dialog while Logic.status.enableDeathWind is set, and hides it when that flag
 * clears or time is extended. On result the polling stops but the dialog stays, playing only its
 * blow sound. End destroys it.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex
{
	/// <summary>
	/// 死神の風ダイアログ鳴動
	/// </summary>
	public class DeathWindDialogCtl : Ctl
	{
		HudDeathWindDialog deathWindDialog;
		LogicRepeatTimer repeatTimer;

		public DeathWindDialogCtl()
		{
			repeatTimer = new LogicRepeatTimer();
		}

		public override void Ready()
		{
			// Other quest types never subscribe, but End still removes the handlers for every
			// quest type.
			if(Logic.status.questType == QuestType.Normal){
				Logic.logicEvent.onExtendTime += OnExtendTime;
				Logic.logicEvent.onResult += OnResult;
			}
		}
		public override void Start()
		{
			if(Logic.status.questType == QuestType.Normal){
				repeatTimer.Start(0.1f, OnDeathWindDialogCheck);
			}
		}
		public override void End()
		{
			Logic.logicEvent.onExtendTime -= OnExtendTime;
			Logic.logicEvent.onResult -= OnResult;
			repeatTimer.Clear();
			HideDeathWindDialog();
		}

		private void OnExtendTime(float second)
		{
			HideDeathWindDialog();
		}

		private void OnDeathWindDialogCheck(int n)
		{
			if(!Logic.status.gameStatusIsGame){
				return;
			}

			if(Logic.status.enableDeathWind){
				// 制限を超過した
				if(deathWindDialog == null){
					deathWindDialog = HudDeathWindDialog.MakeDialog();
					deathWindDialog.Show(Context.hud.dialogParent, Service.serviceAsset.soundMaker);
				}
			}
			else{
				// 制限時間を延長するとメッセージを解除する
				HideDeathWindDialog();
			}
		}
		private void HideDeathWindDialog()
		{
			if(deathWindDialog == null) return;
			deathWindDialog.HideAndDestroy();
			deathWindDialog = null;
		}

		private void OnResult()
		{
			// 風音を断つ
			repeatTimer.Clear();
			if(deathWindDialog != null){
				deathWindDialog.PlayBlowSoundOnly();
			}
		}
	}
}
