/*
 * Starts a single action stage from inspector settings: stage and party IDs, boss values, drop
 * prayers, treasure boxes and debug switches. Start does nothing when the action part is already
 * initialised or busy. Otherwise it loads the action table, waits half a second, initialises
 * Context and calls ServiceStart, which builds the stage and party info and readies the Service.
 * When a game ends, OnGameEndReport either puts debug treasure into the result or, with
 * restartQuestEndFlg set, clears the quest and starts it again on timers.
 */
using System.Collections.Generic;
using ValriNex;
using Prirerex;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace ValriNex {
  public class StageTest : MonoBehaviour {
    [StageID]
    public string stageID = "STAGE1";

    [PartyID]
    public string partyID = "PARTY1";

    /// <summary>
    /// The Range attributes only shape the inspector sliders. Start still replaces values of zero
    /// or below: bossFightCount and bossRank become 1, bossHP becomes 10 and bossMaxHP becomes 100.
    /// </summary>
    [Range(1f, 10f)]
    [Header("ボスとの対戦回数(ボスステージ用)")]
    public int bossFightCount = 0;

    [Range(1, 500000)]
    [Header("ボスの最大HP(ボスステージ用)")]
    public int bossMaxHP = 10000;

    [Header("ボスのHP(ボスステージ用)")]
    [Range(1, 500000)]
    public int bossHP = 10;

    [Range(1f, 3f)]
    [Header("ボスのランク")]
    public int bossRank = 1;
    
    [Header("ドロップ祈り人")]
    [PrayerID]
    public string dropPrayer1;

    [PrayerID]
    public string dropPrayer2;
    [PrayerID]
    public string dropPrayer3;

    [Header("祈り人ドロップ確率")]
    [Range(0f, 1.0f)]
    public float prayerDropRate = 1f;
    /// <summary>
    /// Only the first treasureBoxCount of these fields are turned into treasure info in
    /// MakeTreasureInfoList.
    /// </summary>
    [Header("宝箱")]
    [TreasureSelectUI]
    public TreasureSelectInfo treasure1;
    [TreasureSelectUI]
    public TreasureSelectInfo treasure2;
    [TreasureSelectUI]
    public TreasureSelectInfo treasure3;

    [Header("宝箱の数")]
    [Range(0, 3)]
    public int treasureBoxCount = 3;

    [Header("シーンビューで見ている場所からスタート")]
    public bool startSceneCameraPositionFlg;

    [Header("クエストクリアしたら自動で再スタートする")]
    public bool restartQuestEndFlg;

    [Header("戦士のHP10万")]
    public bool fighterHPLargeFlg;

    [Header("デバッグ用ボタン表示")]
    public bool showDebugButtonFlg = true;

    [Header("Gizmo表示するか")]
    public bool showGizmoFlg = true;

    [Header("デバッグキータイプ")]
    public DebugKeyType debugKeyType = DebugKeyType.ShowAll;

    DebugGUI debugGUI;
    WaitTimerSecond waitTimer;
    ActionData gameData;

    void Start() {
      if (ActionPartRoot.isInitialized || ActionPartTask.nowBusy) {
        enabled = false;
        return;
      }

      if (bossRank <= 0) {
        bossRank = 1;
      }

      if (bossFightCount <= 0) {
        bossFightCount = 1;
      }

      if (bossHP <= 0) {
        bossHP = 10;
      }

      if (bossMaxHP <= 0) {
        bossMaxHP = 100;
      }

      GizmoUtil.useGizmo = showGizmoFlg;
      Time.timeScale = 1f;

      if (showGizmoFlg == false) {
        Log.logLevel = Log.LogLevel.Info;
      }

      Util.AddComponentIfNotExist<TimeScaleUpdator>(gameObject);
      gameObject.AddComponent<AssetResourceLoadMessage>();
      SoundVolumeSetting.ApplyVolumeToSoundUtil();
      var _test = Util.Find(gameObject, "_Test");
      if (_test != null) {
        _test.SetActive(false);
      }

      debugGUI = gameObject.AddComponent<DebugGUI>();
      waitTimer = new WaitTimerSecond();
      AssetResource.Initialize(AssetResourceSetting.MakeFromResourceFile("ActionPartLoadSetting"), null);
      // gameData is created only after the action table has loaded, and ServiceStart reads it, so
      // the first start and the debug buttons come later in the same delayed callback.
      ActionTableUtil.Initialize(() => {
        gameData = new ActionData();

        waitTimer.Start(0.5f, (n) => {
          Context.Initialize(gameObject);
          ServiceStart();
          AddDebugButton();
        });
      });
    }

    void AddDebugButton() {
      if (showDebugButtonFlg == false) {
        return;
      }

      debugGUI.AddButton("Start", () => {
        ServiceStart();
      });
      debugGUI.AddButton("Clear", () => {
        Service.Clear();
      });
    }

    void ServiceStart() {
      // Starts only from the NotStart status, so the Start button and the restart paths do nothing
      // while a run is in progress.
      if (Service.serviceStatus != ServiceStatus.NotStart) {
        return;
      }

      StartSceneCameraPosition();

      Service.serviceDebugOption.SetDebugKeyType(debugKeyType);
      Service.serviceEvent.onServiceEnd += OnServiceEnd;
      Service.serviceDebugOption.SetFighterHPLarge(fighterHPLargeFlg);
      Service.serviceDebugOption.SetShowFPS(true);
      Service.serviceDebugOption.SetShowSceneName(true);

      var stageInfo = gameData.MakeStageInfo(stageID);
      var partyInfo = gameData.MakePartyInfo(partyID);
      // The boss values and drop candidates are written into stageInfo before Service.Ready, and
      // Service.Start runs only from Ready's completion callback.
      stageInfo.SetUseBoss(bossRank, bossMaxHP, bossHP);
      stageInfo.SetCandidatePrayerInfo(MakePrayerCandidateList());
      Service.Ready(gameObject, stageInfo, partyInfo, bossFightCount,
                    prayerDropRate, OnGameEndReport, new UruSkullScore(), null, null, () => {
                      Service.Start();
                    });
    }

    void OnGameEndReport(GameResult result, System.Action end) {
      // With restartQuestEndFlg set, three callbacks go to waitTimer with delays of 1, 5 and 10
      // seconds: finish the report, clear the Service, then start again.
      if (restartQuestEndFlg) {
        waitTimer.Start(1f, (_n) => {
          end();
        });
        waitTimer.Start(5f, (_n) => {
          Service.Clear();
        });
        waitTimer.Start(10f, (_n) => {
          ServiceStart();
        });
      } else {
        Log.Info("通信開始...");
        // Otherwise the reward is given the stage score's uruSkullScore and the inspector treasure
        // list, and end is called after a three second wait.
        result.resultReward.SetStageUruSkullAndTreasureForDebug(result.stageScore.uruSkullScore,
                                                                MakeTreasureInfoList());
        waitTimer.Start(3f, (_n) => {
          Log.Info("通信終了...");
          end();
        });
      }
    }

    /// <summary>
    /// Clears the Service and starts again at once; ServiceStart still returns early unless the
    /// status is NotStart.
    /// </summary>
    void OnServiceEnd() {
      Service.Clear();
      ServiceStart();
    }

    void StartSceneCameraPosition() {
    }

    /// <summary>
    /// Builds up to three entries in box order and drops nulls. With treasureBoxCount 2, only
    /// treasure1 and treasure2 are used, and a box whose MakeTreasureInfo returns null is left out,
    /// giving zero to two entries.
    /// </summary>
    List<TreasureInfo> MakeTreasureInfoList() {
      List<TreasureInfo> treasureInfoList = new List<TreasureInfo>();
      TreasureInfo info1 = null;
      TreasureInfo info2 = null;
      TreasureInfo info3 = null;
      if (treasureBoxCount >= 1) {
        info1 = treasure1.MakeTreasureInfo(gameData);
      }

      if (treasureBoxCount >= 2) {
        info2 = treasure2.MakeTreasureInfo(gameData);
      }

      if (treasureBoxCount >= 3) {
        info3 = treasure3.MakeTreasureInfo(gameData);
      }

      if (info1 != null) {
        treasureInfoList.Add(info1);
      }

      if (info2 != null) {
        treasureInfoList.Add(info2);
      }

      if (info3 != null) {
        treasureInfoList.Add(info3);
      }

      return treasureInfoList;
    }

    /// <summary>
    /// Empty dropPrayer fields are skipped, and each remaining ID is made with -1 as
    /// MakePrayerInfo's second argument. The method uses gameData, which exists only after the
    /// action table has loaded.
    /// </summary>
    public List<PrayerInfo> MakePrayerCandidateList() {
      var list = new List<PrayerInfo>();
      if (string.IsNullOrEmpty(dropPrayer1) == false) {
        list.Add(gameData.MakePrayerInfo(dropPrayer1, -1));
      }

      if (string.IsNullOrEmpty(dropPrayer2) == false) {
        list.Add(gameData.MakePrayerInfo(dropPrayer2, -1));
      }

      if (string.IsNullOrEmpty(dropPrayer3) == false) {
        list.Add(gameData.MakePrayerInfo(dropPrayer3, -1));
      }

      return list;
    }
  }
}
