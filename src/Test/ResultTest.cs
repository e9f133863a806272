/*
 * Unity harness for the result screen. Start reads ResultTestParam, initializes asset resources
 * and logic time, then loads action tables, all BGM and SE, and all character data in a chain of
 * callbacks that ends in OnInitialized. OnInitialized builds ActionData, finds the dialog parent
 * and result root, adds a DebugGUI and attaches each test component with its inspector flag. It
 * then calls TestReady on all of them, passing itself, before calling TestStart on any. The public
 * fields at the end hold the state those components read.
 */
using UnityEngine;
using System.Collections.Generic;
using Game;
using Prirerex;
using ValriNex;
using ValriNex.Result;
using Test.Result;

namespace Test
{
	//===================================================================
	//
	//	リザルト画面のテスト
	//
	//===================================================================
	public class ResultTest : MonoBehaviour
	{
		//-------------------------------------------------------------
		//
		//	エディタ
		//
		//-------------------------------------------------------------
		[Header("_Testオブジェクトを表示する")]
		public bool showTestGameObject = false;
		
		/// <summary>
		/// Each flag below is passed to Initialize of one test component in AddTestComponents.
		/// </summary>
		[Header("クエストクリアダイアログ2")]
		public bool questClearDialogTestFlg2 = true;

		[Header("ボスクエストダメージダイアログ")]
		public bool bossQuestDamageFlg = false;

		[Header("リザルト本編テスト")]
		public bool resultCtlTestFlg = true;

		[Header("祈り人ダイアログテスト")]
		public bool showResultPrayerImageDialogTestFlg = true;

		[Header("ResultRootUIを表示を操作する")]
		public bool resultRootUITestFlg = true;
		/// <summary>
		/// Has no header of its own; ResultRootUITest passes it to resultFrame.Show.
		/// </summary>
		public bool resultRootUIShowFlg = true;
		
		[Header("クエストスコアダイアログテスト")]
		public bool questScoreDialogTestFlg = true;

		[Header("宝箱テスト")]
		public bool treasureBoxTestFlg = false;

		[Header("チュートリアルダイアログ")]
		public bool tutorialMessageDialogTestFlg = false;

		[Header("限定クエストスコアダイアログ")]
		public bool limitedQuestScoreDialogFlg = false;

		[Header("限定クエストアチーブメントダイアログ")]
		public bool limitedQuestAchievementDialogTestFlg = false;

		[Header("限定クエストリワードリストダイアログ")]
		public bool limitedQuestRewardListDialogTestFlg = false;

		[Header("ActionPartDataMakerテスト")]
		public bool actionPartDataMakerTestFlg = false;
		
		//-------------------------------------------------------------
		//
		//	追加するテストコンポーネント
		//
		//-------------------------------------------------------------
		void AddTestComponents( List<TestCmp<ResultTest>> list )
		{
			// AddComponentIfNotExist reuses a component already on the object. The list order here
			// is the order in which TestReady and TestStart run.
			list.Add( Util.AddComponentIfNotExist<Test.Result.ResultQuestClearDialog2Test>( gameObject ).Initialize( questClearDialogTestFlg2 ) );
			list.Add( Util.AddComponentIfNotExist<Test.Result.ResultCtlTest>( gameObject ).Initialize( resultCtlTestFlg ) );
			list.Add( Util.AddComponentIfNotExist<Test.Result.ResultRootUITest>( gameObject ).Initialize( resultRootUITestFlg ) );
			list.Add( Util.AddComponentIfNotExist<Test.Result.QuestScoreDialogTest>( gameObject ).Initialize( questScoreDialogTestFlg ) );
			list.Add( Util.AddComponentIfNotExist<Test.Result.TreasureBoxTest>( gameObject ).Initialize( treasureBoxTestFlg ) );
			list.Add( Util.AddComponentIfNotExist<Test.Result.ResultPrayerImageDialogTest>( gameObject ).Initialize( showResultPrayerImageDialogTestFlg ) );
			list.Add( Util.AddComponentIfNotExist<Test.Result.BossQuestDamageDialogTest>( gameObject ).Initialize( bossQuestDamageFlg ) );
			list.Add( Util.AddComponentIfNotExist<Test.Result.ResultTutorialMessageDialogTest>( gameObject ).Initialize( tutorialMessageDialogTestFlg ) );
			list.Add( Util.AddComponentIfNotExist<Test.Result.LimitedQuestScoreDialogTest>( gameObject ).Initialize( limitedQuestScoreDialogFlg ) );
			list.Add( Util.AddComponentIfNotExist<Test.Result.LimitedQuestAchievementDialogTest>( gameObject ).Initialize( limitedQuestAchievementDialogTestFlg ) );
			list.Add( Util.AddComponentIfNotExist<Test.Result.LimitedQuestRewardListDialogTest>( gameObject ).Initialize( limitedQuestRewardListDialogTestFlg ) );
			list.Add( Util.AddComponentIfNotExist<Test.Result.ActionPartDataMakerTest>( gameObject ).Initialize( actionPartDataMakerTestFlg ) );
		}

		//-------------------------------------------------------------
		//
		//	初期化
		//
		//-------------------------------------------------------------
		void Start()
		{
			//パラメータ
			param = Util.GetComponent<ResultTestParam>( gameObject, true );
			
			gameObject.AddComponent<AssetResourceLoadMessage>();
			
			// Time runs at normal speed while loading; OnInitialized later sets it to zero.
			Time.timeScale = 1.0f;
			
			//リソースマネージャ初期化
			Prirerex.AssetResource.Initialize( AssetResourceSetting.MakeFromResourceFile( "ActionPartLoadSetting" ), null );
			
			//ロジックセット
			Logic.logicTime.Start();
			
			SoundVolumeSetting.ApplyVolumeToSoundUtil();
			
			//データ作る
			characterDataMaker = new CharacterDataMaker();
			soundMaker = new SoundMaker();

			//テーブルを取って
			ActionTableUtil.Initialize( () => {

				//サウンドを依頼する
				soundMaker.ReserveAllBGM();
				soundMaker.ReserveAllSE();
				// Each stage starts only inside the previous stage's callback: tables, then
				// sounds, then character data, then OnInitialized.
				soundMaker.StartLoad( () => {

					//キャラデータを依頼する
					characterDataMaker.ReserveAllData();
					characterDataMaker.StartLoad( () => {

						//初期化終了
						OnInitialized();
					} );
				} );
			} );
		}

		void OnInitialized()
		{
			actionData = new ActionData();
			// param receives the new ActionData before any test component is added or started.
			param.SetActionData( actionData );
						
			//コンポーネントたち
			goTest = Util.Find( gameObject, "_Test", false );
			// Pauses scaled time for the test screens; TreasureBoxTest sets it back to 1 before
			// playing its animations.
			Time.timeScale = 0.0f;
			
			if( goTest != null )
			{
				goTest.SetActive( showTestGameObject );
			}
			
			// The dialog parent, timer, DebugGUI and result root are all set before the test
			// components are added and started.
			dialogParent = Util.FindAndGetComponent<DialogParent>( gameObject, "TestDialogParent", true );
			waitTimer = new WaitTimerSecond();
			debugGUI = gameObject.AddComponent<Prirerex.DebugGUI>();
			resultRoot = Util.FindAndGetComponent<ResultRoot>( gameObject, "ResultRoot", true );
			
			//AddTestComponents
			List<TestCmp<ResultTest>> list = new List<TestCmp<ResultTest>>();
			AddTestComponents( list );
			
			//Ready
			list.ForEach( ( TestCmp<ResultTest> _t ) => { _t.TestReady( this ); } );
			// Two passes: every component gets TestReady before any component gets TestStart.
			list.ForEach( ( TestCmp<ResultTest> _t ) => { _t.TestStart(); } );
		}
		
		//-------------------------------------------------------------
		//
		//	プロパティ
		//
		//-------------------------------------------------------------
		public SoundMaker soundMaker;
		/// <summary>
		/// soundMaker and characterDataMaker are created in Start before loading begins, and the
		/// load chain fills them.
		/// </summary>
		public CharacterDataMaker characterDataMaker;
		/// <summary>
		/// Set in OnInitialized, so it is null until loading has finished.
		/// </summary>
		public ActionData actionData;
		public DebugGUI debugGUI;
		public WaitTimerSecond waitTimer;
		public ResultRoot resultRoot;
		public DialogParent dialogParent;
		public GameObject goTest;
		public ResultTestParam param;
	}
}
