/*
 * MonoBehaviour hub for the prayer relation UI tests. In Awake it stops when another root or test
 * is already initialized; otherwise it sets up asset loading and skit data. After PREpisodeUtil
 * and then TestTableUtil finish their setup, it builds the owned-prayer list and the relation
 * data. It then adds one test component for each flag, passes itself to each through TestReady and
 * starts them. The tests read the shared UI, data, prayer list and debug GUI through this object,
 * and Get() also exposes it statically.
 */
using Game;
using Prirerex;
using System;
using System.Collections.Generic;
using UnityEngine;
using Test.PR;

namespace Test
{
public class PRPrayerRelationUITest : MonoBehaviour
{
  /// <summary>
  /// Each flag is passed to the Initialize call of its test component in MakeTestComponentList, and
  /// several can be on together.
  /// </summary>
  [Header("メインテスト")]
  public bool mainTestFlg = true;
  [Header("タスクテスト")]
  public bool taskTestFlg = false;
  [Header("祈り人詳細ダイアログテスト")]
  public bool prayerDetailDialogTestFlg = false;
  [Header("祈り人詳細ダイアログ一部テスト")]
  public bool prayerDetailDialogPartTestFlg = false;
  [Header("祈り人詳細コントローラテスト")]
  public bool prayerDetailControllerTestFlg = false;
  [Header("")]
  [Header("祈り人ボックステスト")]
  public bool prayerBoxTestFlg = false;
  [Header("ヘルプテスト")]
  public bool helpTestFlg = false;
  [Header("祈り人ボックスポイント")]
  public bool prayerBoxPointTestFlg = false;
  [Header("エピソードボックステスト")]
  public bool episodeBoxTestFlg = false;
  [Header("関係線テスト")]
  public bool relationLineTestFlg = false;
  [Header("通信テスト")]
  public bool connectionTestFlg = false;
  [Header("エピソードテキストダイアログテスト")]
  public bool episodeTextDialogTestFlg = false;
  [Header("民族ダイアログテスト")]
  public bool nationDialogTestFlg = false;
  [Header("祈り人カウンタ")]
  public bool prayerCountTestFlg = false;
  [Header("_Testを表示する")]
  public bool showTestFlg = false;
  [Header("ページテスト")]
  public bool pageTestFlg = false;
  [Header("ズームテスト")]
  public bool pageZoomTestFlg = false;
  [Header("スライダー、前次ボタン表示表示テスト")]
  public bool slideInOutTestFlg = false;
  [Header("スキットダイアログテスト")]
  public bool skitDialogTestFlg = false;
  [Header("エピソードアンロックダイアログ")]
  public bool prayerEpisodeUnlockDialogTestFlg = false;
  [Header("最初に表示させるページ")]
  public Game.PRPageType startPageType;

  /// <summary>
  /// Set to true in Awake once the guard passes.
  /// </summary>
  public static bool nowTest;
  private AssetResourceSceneLoader sceneLoader;
  /// <summary>
  /// Becomes true once the work page list has been handed to the UI; after that, ReadyPageList
  /// calls back at once.
  /// </summary>
  private bool pageListLoadFlg;

  private void Awake()
  {
    // If the game root, the page test or the action part root is already initialized, _Test is
    // hidden and nothing else is set up, so instance stays null.
    if (Root.isInitialized || PRPrayerRelationPageTest.nowTest || ValriNex.ActionPartRoot.isInitialized)
    {
      SetTestActive(false);
      return;
    }

    // Switches off the skit and loading tests before this harness sets up.
    Test.Skit.SkitTest.enableTest = false;
    LoadingTest.enableTest = false;
    instance = this;
    nowTest = true;

    SetTestActive(showTestFlg);
    pageListLoadFlg = false;

    this.gameObject.AddComponent<ValriNex.AssetResourceLoadMessage>();
    // Asset loading is initialized before the scene loader and asset holders that depend on it are
    // created.
    AssetResource.Initialize(null, null);
    hasPrayerID = Util.GetComponent<Test.PR.HasPrayerID>(this.gameObject);
    prayerRelationUI = this.gameObject.GetComponent<PRPrayerRelationUI>();
    sceneLoader = new AssetResourceSceneLoader();

    // Local debug mode is switched on before the SkitData instance is created.
    SkitData.isLocalDebug = true;
    skitData = new SkitData();

    // The callbacks are nested so that OnInitialize runs only after PREpisodeUtil and then
    // TestTableUtil have both finished.
    PREpisodeUtil.Initialize(() =>
    {
      TestTableUtil.Initialize(() =>
      {
        this.OnInitialize();
      });
    });
  }

  private void OnInitialize()
  {
    // prayerInfoList is built once here, and HasPrayerInfoAt indexes this list;
    // MakeHasPrayerInfoList builds a fresh one on every call.
    prayerInfoList = MakeHasPrayerInfoList();
    relationData = new PRRelationData();
    relationData.InitializeFromPrayerData(prayerInfoList);

    hasPrayerAssetHolder = AssetResource.MakeAssetHolder();
    goTest = Util.Find(this.gameObject, "_Test");

    // The DebugGUI lives on a separate new GameObject.
    var go = new GameObject();
    debugGUI = go.AddComponent<DebugGUI>();

    // テスト準備
    var testList = MakeTestComponentList();
    // Every test gets TestReady before any test gets TestStart, so no test starts before all of
    // them hold a reference to the harness.
    testList.ForEach((_t) => { _t.TestReady(this); });
    testList.ForEach((_t) => { _t.TestStart(); });
  }

  private List<TestCmp<PRPrayerRelationUITest>> MakeTestComponentList()
  {
    // AddComponentIfNotExist reuses a component already on this object, and each one gets its flag
    // through Initialize. The order of this list is the order of the TestReady and TestStart
    // calls.
    return new List<TestCmp<PRPrayerRelationUITest>>() {
      Util.AddComponentIfNotExist<UIMainTest>(this.gameObject).Initialize(mainTestFlg),
      Util.AddComponentIfNotExist<UIPrayerBoxTest>(this.gameObject).Initialize(prayerBoxTestFlg),
      Util.AddComponentIfNotExist<UIHelpTest>(this.gameObject).Initialize(helpTestFlg),
      Util.AddComponentIfNotExist<UIPrayerBoxPointTest>(this.gameObject).Initialize(prayerBoxPointTestFlg),
      Util.AddComponentIfNotExist<UIEpisodeBoxTest>(this.gameObject).Initialize(episodeBoxTestFlg),
      Util.AddComponentIfNotExist<UIRelationLineTest>(this.gameObject).Initialize(relationLineTestFlg),
      Util.AddComponentIfNotExist<UIConnectionTest>(this.gameObject).Initialize(connectionTestFlg),
      Util.AddComponentIfNotExist<UITaskTest>(this.gameObject).Initialize(taskTestFlg),
      Util.AddComponentIfNotExist<UIEpisodeTextDialogTest>(this.gameObject).Initialize(episodeTextDialogTestFlg),
      Util.AddComponentIfNotExist<UIPrayerDetailDialogTest>(this.gameObject).Initialize(prayerDetailDialogTestFlg),
      Util.AddComponentIfNotExist<UINationDialogTest>(this.gameObject).Initialize(nationDialogTestFlg),
      Util.AddComponentIfNotExist<UIPrayerCountTest>(this.gameObject).Initialize(prayerCountTestFlg),
      Util.AddComponentIfNotExist<UIPageTest>(this.gameObject).Initialize(pageTestFlg),
      Util.AddComponentIfNotExist<UIPageZoomTest>(this.gameObject).Initialize(pageZoomTestFlg),
      Util.AddComponentIfNotExist<UISlideInOutTest>(this.gameObject).Initialize(slideInOutTestFlg),
      Util.AddComponentIfNotExist<UIPrayerDetailControllerTest>(this.gameObject).Initialize(prayerDetailControllerTestFlg),
      Util.AddComponentIfNotExist<UIPrayerDetailDialogPartTest>(this.gameObject).Initialize(prayerDetailDialogPartTestFlg),
      Util.AddComponentIfNotExist<UISkitDialogTest>(this.gameObject).Initialize(skitDialogTestFlg),
      Util.AddComponentIfNotExist<UIPrayerEpisodeUnlockDialogTest>(this.gameObject).Initialize(prayerEpisodeUnlockDialogTestFlg),
    };
  }

  public Test.PR.HasPrayerID hasPrayerID
  {
    get; private set;
  }
  public PRPrayerRelationUI prayerRelationUI
  {
    get; private set;
  }
  public WaitTimerSecond waitTimer
  {
    get; private set;
  }
  public WaitTimerFrame waitTimerFrame
  {
    get; private set;
  }
  public PRRelationData relationData
  {
    get; private set;
  }
  public PRPrayerInfo HasPrayerInfoAt(int index)
  {
    // An index at or past the end returns null; a negative index makes the indexer throw.
    if (prayerInfoList.Count <= index)
    {
      return null;
    }

    return prayerInfoList[index];
  }
  public AssetHolder hasPrayerAssetHolder
  {
    get; private set;
  }
  public List<PRPrayerInfo> prayerInfoList
  {
    get; private set;
  }
  public GameObject goTest
  {
    get; private set;
  }
  public List<PRPrayerInfo> MakeHasPrayerInfoList()
  {
    return hasPrayerID.MakeHasPrayerInfoList();
  }
  public DebugGUI debugGUI
  {
    get; private set;
  }

  public void SetTestActive(bool flg)
  {
    var go = Util.Find(this.gameObject, "_Test");
    // If no _Test child is found, nothing happens.
    if (go != null)
    {
      go.SetActive(flg);
    }
  }

  static PRPrayerRelationUITest instance = null;
  public static PRPrayerRelationUITest Get()
  {
    // Returns null until Awake has passed its guard.
    return instance;
  }

  public void ReadyPageList(System.Action end)
  {
    // Once the page list is loaded, end is called at once; a null end is allowed.
    if (pageListLoadFlg)
    {
      if (end != null)
      {
        end();
      }

      return;
    }

    // Loads the page scene additively, takes its PRWorkPageList, destroys the loaded object and
    // gives the list to the UI. The flag is set only in SetWorkPageList's callback, so a second
    // call made while loading is still running starts another load.
    sceneLoader.LoadAdditive("/Archive/Data/PrayerRelation/PrayerRelationPage", (_go) =>
    {
      // ワークページパックをロードする
      var pagelist = Util.GetCompontInChildren<PRWorkPageList>(_go);
      UnityEngine.Component.Destroy(_go);

      prayerRelationUI.SetWorkPageList(pagelist,
      () =>
      {
        pageListLoadFlg = true;

        if (end != null)
        {
          end();
        }
      });
    });
  }

  public SkitData skitData
  {
    get; private set;
  }
  public Dictionary<int, int> MakeMemoryPiece()
  {
    // Returns a new dictionary on each call, mapping keys 1 to 5 to 100 to 500.
    var memory = new Dictionary<int, int>();
    memory[1] = 100;
    memory[2] = 200;
    memory[3] = 300;
    memory[4] = 400;
    memory[5] = 500;
    return memory;
  }
  public PRPrayerInfo MakePrayerInfo()
  {
    // Built from the first row of masterTable at evolution level 0.
    PRPrayerInfo info = new PRPrayerInfo(TestDefMasterPrayer.masterTable[0], 0);
    return info;
  }
  public SkitEpisodeInfo MakeEpisodeInfo(int n)
  {
    // Looks up the episode row by the given ID and wraps it in a new SkitEpisodeInfo.
    var episode = new SkitEpisodeInfo(TestDefEpisodeList.ByMasterPrayerEpisodeID(n));

    return episode;
  }
}
}
