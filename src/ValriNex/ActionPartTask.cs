/*
 * Runs one action stage. Callers fill the public properties, at least stageInfo and partyInfo,
 * before the task becomes ready. OnReady loads the stage scene additively, and ServiceReady then
 * hands everything to Service and signals ReadyEnd once Service is ready. OnSwitched starts
 * Service after a 0.1 second timer. When Service reports its end, the task either moves to
 * nextTask through the fade task or restarts for debugging. OnExit resets every property and tears
 * down the scene, so the same instance can run the next stage.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ValriNex
{
	/// <summary>
	/// 領域タスク
	/// </summary>
	public class ActionPartTask : Game.LoadProgressTask
	{
		public ActionPartTask()
		{
			sceneLoader = new Game.AssetResourceSceneLoader();
			gameData = new ActionData();
			waitTimer = new Prirerex.WaitTimerSecond();
			prayerCandidateList = new List<PrayerInfo>();
			startSkitScripts = new List<string>();
			bossFightCount = 0;
			prayerDropRate = 0.0f;
		}

		//	スタートクエスト進行中かどうか
		public static bool	nowBusy										= false;
		
		//
		// 以下、ロード
		//
		
		public override float loadProgress {
			get {
				if(sceneLoader.nowLoading) {
					// Scene loading fills the first 10 percent and Service loading the remaining
					// 90. A scene at 0.5 reads 0.05, and Service at 0.5 reads 0.55.
					return sceneLoader.loadProgress * 0.1f;
				}
				return Service.loadProgress * 0.9f + 0.1f;
			}
		}

		//
		// 以下、外から呼べる
		//

		/// <summary>
		/// ステージ情報
		/// </summary>
		public StageInfo stageInfo {
			get;
			set;
		}


		/// <summary>
		/// パーティ情報
		/// </summary>
		public PartyInfo partyInfo {
			get;
			set;
		}

		/// <summary>
		/// ボスのHP
		/// </summary>
		public int bossHP {
			get;
			set;
		}

		/// <summary>
		/// ボスの最大HP
		/// </summary>
		public int bossMaxHP {
			get;
			set;
		}
		
		/// <summary>
		/// ボスの強さ
		/// </summary>
		public int bossRank {
			get;
			set;
		}
		
		/// <summary>
		/// ボスの挑戦回数 (チュートリアル用に使用) 
		/// </summary>
		public int bossFightCount {
			get;
			set;
		}
		
		/// <summary>
		/// 骸ーボス戦開始時点の骸
		/// </summary>
		public UruSkullScore startUruSkullScore {
			get;
			set;
		}
		
				/// <summary>
		/// 祈りドロップ率
		/// </summary>
		public float prayerDropRate {
			get;
			set;
		}


		/// <summary>
		/// ゲームの終了時に遷移するタスク
		/// </summary>
		public Prirerex.TaskNode nextTask {
			get;
			set;
		}

		/// <summary>
		/// ゲーム終了時の報告を通知するメソッド
		/// </summary>
		public System.Action<GameResult, System.Action> gameEndReport {
			get;
			set;
		}

		/// <summary>
		/// 仲間にしたい祈り情報のリスト
		/// </summary>
		public List<PrayerInfo> prayerCandidateList {
			get;
			set;
		}

		/// <summary>
		/// そのクエストを以前にクリアして出る称号のｎ情報
		/// </summary>
		public DailyQuestClearRankInfo dailyQuestClearRankInfo {
			get;
			set;
		}

		/// <summary>
		/// 開始時に再生するスキットのアセットバンドル名のリスト
		/// </summary>
		public List<string> startSkitScripts {
			get;
			set;
		}

		//
		// 以下、Unityイベント
		//
		
		public override void OnActive(Prirerex.TaskTransitionInfo info)
		{
			// Static, so shared by all instances; it stays true from activation until OnExit.
			nowBusy = true;
		}

		public override void OnReady(Prirerex.TaskTransitionInfo info)
		{
			Prirerex.Log.Assert(stageInfo != null);
			sceneLoader.LoadAdditive(
				 stageInfo.sceneAssetPath,
				(UnityEngine.GameObject _go) => {
					// The scene root is kept for Service and for destruction in OnExit.
					stageRootObject = _go;
					ServiceReady();
				}
			);
		}

		/// <summary>
		/// Serviceの終了を受け取るメソッド群
		/// </summary>
		void ServiceReady()
		{
			Prirerex.Log.Assert(stageInfo != null, "stargeInfo is null");
			Prirerex.Log.Assert(partyInfo != null, "partyInfo is null");
			
			// Subscribed before Ready so the end of the game reaches OnServiceEnd.
			Service.serviceEvent.onServiceEnd += OnServiceEnd;

			//デバッグ設定を更新
			Service.serviceDebugOption.SetDebugKeyType(ActionDebugSetting.debugKeyType);
			Service.serviceDebugOption.SetShowFPS(ActionDebugSetting.showFPS);
			Service.serviceDebugOption.SetShowSceneName(ActionDebugSetting.showSceneName);

			//ボス情報を登録
			stageInfo.SetUseBoss(bossRank, bossMaxHP, bossHP);
			//獲得候補を登録
			stageInfo.SetCandidatePrayerInfo(prayerCandidateList);

			// A null startUruSkullScore is replaced by an empty score; ReadyEnd is signalled only
			// when Service calls back.
			Service.Ready(
				stageRootObject,
				stageInfo,
				partyInfo,
				bossFightCount,
				prayerDropRate,
				gameEndReport,
				startUruSkullScore!=null?startUruSkullScore:new UruSkullScore(),
				startSkitScripts,
				dailyQuestClearRankInfo,
				() => {
					ReadyEnd();
				}
			);
		}

		public override void OnSwitched(Prirerex.TaskTransitionInfo info)
		{
			//0.1秒遅らせる
			waitTimer.Start(
				0.1f,
				(int _n) => {
					// Service starts only after this timer, and only if the timer has not been
					// cleared first.
					Service.Start();
				}
			);
		}

		public override void OnDeactive(Prirerex.TaskTransitionInfo info)
		{
			Prirerex.SoundUtil.FadeOutBGM(-1f);
			// Clearing the timer cancels a pending Service.Start if the task leaves within 0.1
			// seconds.
			waitTimer.Clear();
		}
		
		public override void OnExit(Prirerex.TaskTransitionInfo info)
		{
			partyInfo                = null;
			stageInfo                = null;
			bossHP                   = 0;
			bossMaxHP                = 0;
			bossRank                 = 0;
			bossFightCount           = 0;
			startUruSkullScore       = null;
			prayerDropRate	         = 0.0f;
			nextTask                 = null;
			gameEndReport            = null;
			// A new list is assigned instead of clearing the old one, so a list handed in by a
			// caller is left intact; startSkitScripts, by contrast, is cleared in place.
			prayerCandidateList      = new List<PrayerInfo>();
			dailyQuestClearRankInfo  = null;
			
			Service.Clear();
			waitTimer.Clear();
			
			sceneLoader.Clear();

			startSkitScripts.Clear();
			if(null != stageRootObject) {
				// Deactivated first because Unity's Destroy takes effect only at the end of the
				// frame.
				stageRootObject.SetActive(false);
				GameObject.Destroy(stageRootObject);
			}

			nowBusy = false;
		}
		
		/// <summary>
		/// ゲームが終わった時に呼び出される
		/// </summary>
		void OnServiceEnd()
		{
			//サービスの終了理由
			ServiceResult result = Service.serviceResult;
			
			//終了理由によって切り替え
			switch(result.endReason)
			{
			case ServiceResult.EndReason.GameEnd:
				//クエスト終了
				Prirerex.Log.Assert(nextTask != null, "次のタスクが指定されていない");
				// The fade task switches to nextTask, which is then cleared so a later end cannot
				// reuse it.
				this.GetSibling<Game.FadeTask>(true).SetCurrentTo(nextTask);
				nextTask = null;
				break;
			case ServiceResult.EndReason.DebugRestart:
				//デバッグ用 リスタート
				Service.Clear();
				//onServiceEndはClearで初期化されてしまうのでここに書く
				Service.serviceEvent.onServiceEnd += OnServiceEnd;
				// The restart reuses the same scene object and settings, and calls Service.Start
				// directly, with no ReadyEnd and no switch delay.
				Service.Ready(
					stageRootObject,
					stageInfo,
					partyInfo,
					bossFightCount,
					prayerDropRate,
					gameEndReport,
					startUruSkullScore!=null?startUruSkullScore:new UruSkullScore(),
					startSkitScripts,
					dailyQuestClearRankInfo,
					() => {
						Service.Start();
					}
				);
				break;
			default:
				// Any other reason only logs an error and leaves the task where it is.
				Prirerex.Log.Error("Unknown:{0}", result.endReason);
				break;
			}
		}
		
		//
		// 以下、private
		//

		/// <summary>
		/// アクションゲームのデータ
		/// </summary>
		private ActionData gameData;

		//シーン読み込み
		private Game.AssetResourceSceneLoader sceneLoader;
		private GameObject stageRootObject;
		
		//待機タイマー
		private Prirerex.WaitTimerSecond waitTimer;
	}
}
