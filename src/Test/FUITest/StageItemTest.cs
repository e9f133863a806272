/*
 * Hosts the stage item tests. Start sets the volume, initializes AssetResource from the
 * ActionPartLoadSetting resource, adds the load message, debug GUI and label, and finds the effect
 * parents, the camera and two top objects. It then runs a chain of asynchronous loads: first the
 * action table, then an ActionTool that reserves all BGM, SE, default effects and character data,
 * and finally a StageItemMaker that loads all items. When the chain finishes, OnLoadEnd attaches
 * the test components and hands this object to each of them.
 */
using UnityEngine;
using ValriNex;
using Prirerex;
using System.Collections.Generic;

namespace Test.FUITest
{
	public class StageItemTest : MonoBehaviour
	{
		[Header("_Test表示")]
		public bool testShowFlg=false;

		[Header("スカルタワーテスト")]
		public bool skullTowerTestFlg=false;
		[Header("ドクロテスト")]
		public bool skullTestFlg=false;
		[Header("エクステンドタイムテスト")]
		public bool extendTimeItemTestFlg=false;
		[Header("ゴールゲートテスト")]
		public bool goalGateTestFlg=false;
		[Header("祈り人カプセルテスト")]
		public bool prayerCapsuleTestFlg=false;
		[Header("岩テスト")]
		public bool rockTestFlg=false;
		[Header("ウルテスト")]
		public bool uruTestFlg=false;
		[Header("パッシブスキル表示")]
		public bool passiveSkillBalloonTestFlg=false;
		[Header("ウルタッチ取得円テスト")]
		public bool uruBodyTouchCircleTestFlg=false;
		[Header("弾丸テスト")]
		public bool bulletTestFlg=false;
		[Header("ビームテスト")]
		public bool beamTestFlg=false;
		
		/// <summary>
		/// The tests read these fields once they have been handed this object.
		/// </summary>
		public DebugGUI debugGUI;
		/// <summary>
		/// Stays null until the ActionTool has finished loading, so tests can use it only from
		/// OnLoadEnd onward.
		/// </summary>
		public StageItemMaker stageItemMaker {get;private set;}
		public ActionData gameData;
		public LabelGUI labelGUI;

		public GameObject goTop1;
		public GameObject goTop2;

		public ActionTool actionTool;

		public MainCamera mainCamera {get;private set;}
		public EffectParent effectParent3D {get;private set;}
		public EffectParent2D effectParent2D {get;private set;}

		[Header("岩ID")]
		public string rockID="ROCK1";
		[Header("スカルタワーID")]
		public string skullTowerID="ITEM1";
		[Header("弾丸ID")]
		public string gunBulletID="GUN_BULLET";
		[Header("ビームID")]
		public string beamID="BOSS_BEAM";

		/// <summary>
		/// Adds each test component if it is not already present and initializes it with its
		/// inspector flag; all eleven are added whatever their flag.
		/// </summary>
		private void AddTestComponents(List<TestCmp<StageItemTest>> list)
		{
			list.Add(Util.AddComponentIfNotExist<GoalGateTest>(gameObject).Initialize(goalGateTestFlg));
			list.Add(Util.AddComponentIfNotExist<ExtendTimeItemTest>(gameObject).Initialize(extendTimeItemTestFlg));
			list.Add(Util.AddComponentIfNotExist<SkullTowerTest>(gameObject).Initialize(skullTowerTestFlg));
			list.Add(Util.AddComponentIfNotExist<SkullTest>(gameObject).Initialize(skullTestFlg));
			list.Add(Util.AddComponentIfNotExist<PrayerCapsuleTest>(gameObject).Initialize(prayerCapsuleTestFlg));
			list.Add(Util.AddComponentIfNotExist<RockTest>(gameObject).Initialize(rockTestFlg));
			list.Add(Util.AddComponentIfNotExist<UruTest>(gameObject).Initialize(uruTestFlg));
			list.Add(Util.AddComponentIfNotExist<PassiveSkillBalloonTest>(gameObject).Initialize(passiveSkillBalloonTestFlg));
			list.Add(Util.AddComponentIfNotExist<UruBodyTouchCircleTest>(gameObject).Initialize(uruBodyTouchCircleTestFlg));
			list.Add(Util.AddComponentIfNotExist<BulletTest>(gameObject).Initialize(bulletTestFlg));
			list.Add(Util.AddComponentIfNotExist<BeamTest>(gameObject).Initialize(beamTestFlg));
		}

		void Start()
		{
			// If no _Test child is found, its visibility is left as it is.
			GameObject objTest=Util.Find(gameObject,"_Test",false);
			if(objTest!=null)
			{
				objTest.SetActive(testShowFlg);
			}

			//音量設定
			SoundVolumeSetting.ApplyVolumeToSoundUtil();

			//AssetResource初期化
			AssetResource.Initialize(AssetResourceSetting.MakeFromResourceFile("ActionPartLoadSetting"),null);
			//AssetResource表示用コンポーネント追加
			gameObject.AddComponent<AssetResourceLoadMessage>();
			debugGUI=gameObject.AddComponent<DebugGUI>();
			labelGUI=Util.AddComponentIfNotExist<LabelGUI>(gameObject);

			//ロジック時間計測開始
			Logic.logicTime.Start();

			//オブジェクトをカメラ、子からくっつける
			effectParent3D = Util.FindAndGetComponent<EffectParent>(gameObject,"EffectParent3D");
			effectParent2D = Util.FindAndGetComponent<EffectParent2D>(gameObject,"EffectParent2D");
			mainCamera=Util.FindAndGetComponent<MainCamera>(gameObject,"MainCamera");

			goTop1 = Util.Find(gameObject,"Top1");
			goTop2 = Util.Find(gameObject,"Top2");

			Logic.logicTime.Start();

			//アクションテーブル初期化
			ActionTableUtil.Initialize(()=>{

				actionTool=new ActionTool();
				actionTool.SetEffectParent(effectParent3D,effectParent2D);
				actionTool.SetActionToolCamera(mainCamera);
				//アクションスキルを読み込む設定をする
				actionTool.soundMaker.ReserveAllBGM();
				actionTool.soundMaker.ReserveAllSE();
				actionTool.effectMaker.ReserveDefaultEffect();
				actionTool.characterDataMaker.ReserveAllData();
				actionTool.StartLoad(()=>{
					//ゲームデータ初期化
					gameData=new ActionData();
					stageItemMaker=new StageItemMaker(actionTool);
					stageItemMaker.AddLoadAllItem();
					stageItemMaker.LoadStart(OnLoadEnd);
				});
			});
		}

		private void OnLoadEnd()
		{
			var list=new List<TestCmp<StageItemTest>>();
			AddTestComponents(list);
			// Every test receives this object before any test starts.
			list.ForEach(_t=>{_t.TestReady(this);});
			list.ForEach(_t=>{_t.TestStart();});
		}
	}
}
