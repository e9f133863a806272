using Game;
using Prirerex;
using System.Collections.Generic;
using UnityEngine;
using Test.PR;

namespace Test
{
/// <summary>
/// Test harness of the prayer relation page scene: it loads the UI scene onto this page scene and
/// hands it the work pages found here.
/// </summary>
public class PRPrayerRelationPageTest : MonoBehaviour
{
  [Header("メインテスト")]
  public bool mainTestFlg = true;
  [Header("最初に表示させるページ")]
  public Game.PRPageType startPageType;

  /// <summary>
  /// Set in Awake; the UI scene's harness and PRPrayerRelationPage stand down while it is set.
  /// </summary>
  public static bool nowTest;
  private AssetResourceSceneLoader sceneLoader;
  private Test.PR.HasPrayerID hasPrayerID;

  /// <summary>
  /// Stands down if the real game or another test harness is already initialized.
  /// </summary>
  private void Awake()
  {
    if (Root.isInitialized || PRPrayerRelationUITest.nowTest || ValriNex.ActionPartRoot.isInitialized)
    {
      return;
    }

    nowTest = true;

    // The load message component and AssetResource must exist before any asset or scene load
    // below.
    this.gameObject.AddComponent<ValriNex.AssetResourceLoadMessage>();
    AssetResource.Initialize(null, null);
    hasPrayerID = Util.GetComponent<Test.PR.HasPrayerID>(this.gameObject);
    sceneLoader = new AssetResourceSceneLoader();

    // Episode data and the test tables come before the relation data built from them.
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
    relationData = new PRRelationData();
    relationData.InitializeFromPrayerData(hasPrayerID.MakeHasPrayerInfoList());

    var go = new GameObject();
    debugGUI = go.AddComponent<DebugGUI>();

    // The UI scene is loaded additively; the work pages of this scene are handed to it before
    // any test starts.
    sceneLoader.LoadAdditive(PrayerRelationTask.PrayerRelationUIAssetPath, (_ui) =>
    {
      prayerRelationUI = Util.GetComponent<PRPrayerRelationUI>(_ui, true);
      var pagelist = Util.GetCompontInChildren<PRWorkPageList>(this.gameObject, true);
      prayerRelationUI.SetWorkPageList(pagelist, () =>
      {
        // Test set-up
        var testList = MakeTestComponentList();
        testList.ForEach((_t) => { _t.TestReady(this); });
        testList.ForEach((_t) => { _t.TestStart(); });
      });
    });
  }

  private List<TestCmp<PRPrayerRelationPageTest>> MakeTestComponentList()
  {
    return new List<TestCmp<PRPrayerRelationPageTest>>() {
      Util.AddComponentIfNotExist<PageMainTest>(this.gameObject).Initialize(mainTestFlg),
    };
  }

  public PRPrayerRelationUI prayerRelationUI
  {
    get; private set;
  }
  public PRRelationData relationData
  {
    get; private set;
  }
  public DebugGUI debugGUI
  {
    get; private set;
  }
}
}
