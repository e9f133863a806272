/*
 * Debug HUD features driven by the debug option service. Ready shows the scene name, can attach an
 * FPS display, and sets the debug key layout. Start hooks the debug key events, and End undoes all
 * of this. The debug keys restart the service, extend the time, open an option menu, or move the
 * followed fighter to its next rescue point. The option menu pauses the game while it is open.
 */
using System;
using UnityEngine;
using Prirerex;
using Game;

namespace ValriNex
{
	/// <summary>
	/// Debug表示等
	/// </summary>
	public class DebugUICtl : Ctl
	{
		SelectDialog selectDialog;
        DebugFPS debugFPS;

		public DebugUICtl()
		{
		}

		public override void Ready()
		{
			// シーン名
			Context.hud.debugSceneName.gameObject.SetActive(Service.serviceDebugOption.showSceneName);
			if(Service.serviceDebugOption.showSceneName){
				Context.hud.debugSceneName.text = Logic.status.stageInfo.sceneName;
			}

			// FPS
			if(Service.serviceDebugOption.showFPS){
				// The FPS component is added to the HUD object. Rect is a struct, so its y is
				// changed to 100 by copying, editing and writing back.
				debugFPS = Context.hud.gameObject.AddComponent<DebugFPS>();
				Rect pos = debugFPS.drawRect;
				pos.y = 100;
				debugFPS.drawRect = pos;
			}

			// DebugKeyUI
			Context.hud.debugKey.SetKeyType(Service.serviceDebugOption.debugKeyType);
		}
		public override void Start()
		{
			Context.hud.debugKey.onReset += OnHudReset;
			Context.hud.debugKey.onExtendTime += OnExtendTime;
			Context.hud.debugKey.onOption += OnOption;
			Context.hud.debugKey.onRescue += OnHudRescue;
		}
		public override void End()
		{
			if(selectDialog != null){
				selectDialog.HideAndDestroy();
				selectDialog = null;
			}
			if(debugFPS != null){
				UnityEngine.Object.Destroy(debugFPS);
				debugFPS = null;
			}
			Context.hud.debugSceneName.gameObject.SetActive(false);
			Context.hud.debugKey.onReset -= OnHudReset;
			Context.hud.debugKey.onExtendTime -= OnExtendTime;
			Context.hud.debugKey.onOption -= OnOption;
			Context.hud.debugKey.onRescue -= OnHudRescue;
		}

		/// <summary>
		/// リセットボタン
		/// </summary>
		private void OnHudReset()
		{
			var sr = new ServiceResult();
			// Ends the service with a debug-restart result instead of resetting state in place.
			sr.SetDebugRestart();
			Service.internalRequest.ServiceEnd(sr);
		}

		/// <summary>
		/// 制限時間延長ボタン
		/// </summary>
		private void OnExtendTime()
		{
			Logic.request.ExtendTime(10000);
		}

		#region Option
		private void OnOption()
		{
			// 前回作成が残っていたら削除
			if(selectDialog != null){
				selectDialog.HideAndDestroy();
				selectDialog = null;
			}

			selectDialog = SelectDialog.MakeDialog();
			selectDialog.titleCaption = "デバッグオプション";

			// オプションクエストに合わせた処理を追加
			if(Logic.status.questType == QuestType.Normal){
				selectDialog.AddItem("goal", "全員ゴールしたことにする");
			}
			else if(Logic.status.questType == QuestType.Boss){
				selectDialog.AddItem("boss", "ボスを倒したことにする");
			}
			else if(Logic.status.questType == QuestType.Daily){
				selectDialog.AddItem("dailyquest", "デイリークエストクリアしたことにする");
			}
			selectDialog.AddItem("8speed", "8倍速");
			selectDialog.AddItem("fighterhp", "戦士HP 10万");
			selectDialog.AddItem("4speed", "4倍速");
			selectDialog.AddItem("2speed", "2倍速");
			selectDialog.AddItem("1speed", "1倍速");
			selectDialog.AddItem("50speed", "50倍速");

			// This pause is paired with the Resume at the top of OnSelectDialog, which resumes
			// even when the id is null or empty.
			Service.internalRequest.Pause();
			selectDialog.Show(Context.hud.dialogParent, OnSelectDialog);
		}
		private void OnSelectDialog(string id)
		{
			Service.internalRequest.Resume();

			if(string.IsNullOrEmpty(id)) return;
			
			if(id == "goal"){
				// 全員ゴールに入った処理
				Log.Info("全員ゴールに入ったことにする");
				// Every fighter in Logic.status.fighters goes through the normal goal-entry
				// request.
				foreach(var pair in Logic.status.fighters){
					Logic.request.FighterEnterGoal(pair.Value);
				}
			}
			else if(id == "boss"){
				// ボスを倒した
				if(Logic.status.activeBossInfo == null){
					Log.Warning("ボスを参照できない");
					return;
				}
				Log.Info("ボスを倒したことにする");
				Logic.status.activeBossInfo.hp = 0;
				var result = new GameResult();
				result.SetResult(ResultReason.Clear);
				Logic.status.Result(result);
				Logic.logicEvent.InvokeResult(); 
			}
			else if(id == "dailyquest"){
				// 敵全滅リザルト
				Logic.status.SetDeadAllEnemies();
				var result = new GameResult();
				result.SetResult(ResultReason.Clear);
				Logic.status.Result(result);
				Logic.logicEvent.InvokeEnemyWaveEnd(3, () => {
					Logic.logicEvent.InvokeResult();
				});
			}
			else if(id == "1speed"){
				// Each speed item sets the logic time scale directly; for example, 8speed sets it
				// to 8.
				Logic.logicTime.timeScale = 1;
			}
			else if(id == "2speed"){
				Logic.logicTime.timeScale = 2;
			}
			else if(id == "4speed"){
				Logic.logicTime.timeScale = 4;
			}
			else if(id == "8speed"){
				Logic.logicTime.timeScale = 8;
			}
			else if(id == "50speed"){
				Logic.logicTime.timeScale = 50;
			}
			else if(id == "fighterhp"){
				// 戦士を強くする
				var set = Service.GetCtl<PlugCtl>().fighterPlugSet;
				foreach(var plug in set){
					plug.fighterInfo.maxHP = 100000;
					plug.fighterInfo.hp = 100000;
				}
			}
		}
		#endregion // Option

		#region Rescue
		private void OnHudRescue()
		{
			// デバック用戦士移動
			var plug = Service.GetCtl<CameraCtl>().targetFighterPlug;
			if(plug == null) return;
			if(!plug.fighterInfo.isAlive || plug.fighterInfo.isEnterGoal) return;
			plug.fighterRescueController.MoveNextRescue();
		}
		#endregion // Rescue

	}
}
