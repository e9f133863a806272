/*
 * Boots a small-stage test scene. It hides the "_Test" child, adds the asset-load message and
 * DebugGUI components, and initializes asset resources from "ActionPartLoadSetting". It then waits
 * for ActionTableUtil before running OnEndInitialize. That method creates ActionData and
 * initializes Context, attaches the five TestCmp components, each given its inspector flag, and
 * calls TestReady on every one before calling TestStart on any. The components reach this host
 * through m for gameData, debugGUI and the prayer and treasure builders. The second region holds
 * TestCmp<StageItemTest> classes that test beams, bullets, skull towers and time-extend items.
 */
using UnityEngine;
using System.Collections.Generic;
using ValriNex;
using Prirerex;

#region TestCmp関係
namespace Test
{
	// ==============================
	// スモールステージのテスト用
	// ==============================
	public class SmallStageTest : MonoBehaviour
	{
		// ====================
		// メンバー
		// ====================

		// TestCmpを使用するかフラグ
		public bool beamTestFlg;							// ビームテスト

		// Serviceのテスト
		public bool serviceAutoPlayFlg;						// 起動と同時にサービス呼び出し
		/// <summary>
		/// AddTestComponents passes each flag to Initialize on its component, and beamTestFlg above
		/// goes to BeamPlugTest.
		/// </summary>
		public bool servicePlayButtonTestFlg;				// サービスの3種類の開始ボタンテスト
		public bool magicPlugTestFlg;						// 魔法のプラグ
		public bool startSceneCameraPositionFlg;			// 開始時のカメラポジション
		public bool showSceneNameFlg;						// シーンの名前を表示する
		public bool figureNeighborhoodGizmoTestFlg;			// FigureNeighborhoodGizmoテスト


		// パーティID
		[PartyID]
		public string partyID = "PARTY1";
		
		// ステージID
		[StageID]
		public string stageID = "STAGE_DEBUG";

		// 宝箱の数
		[Header("宝箱の数")][Range(0, 3)] public int treasureBoxCount = 3;
		
		// プレイヤーが持っているデータ
		public ActionData gameData;

		// デバッグGUI関係
		public DebugGUI debugGUI;

		// ドロップ祈り人確率
		[Header("祈り人ドロップ確率")][Range(0.0f, 1.0f)] public float prayerDropRate = 0.0f;

		// ドロップ祈り人ID
		[Header("ドロップ祈り人")][PrayerID] public string dropPrayer1, dropPrayer2, dropPrayer3;
		
		// 宝箱
		[Header("宝箱")][TreasureSelectUI] public TreasureSelectInfo treasure1;
		[TreasureSelectUI] public TreasureSelectInfo treasure2;
		[TreasureSelectUI] public TreasureSelectInfo treasure3;

		// ステージアイテム生成用
		public StageItemMaker stageItemMaker;

		// アイテム画面のデバッグキータイプ
		public DebugKeyType debugKeyType = DebugKeyType.ShowAll;
		
		// ====================
		// 動作
		// ====================
		void Start()
		{
			
			// デバッグ用のテストGOのKill
			GameObject dg = Util.Find(gameObject, "_Test");
			// A missing "_Test" child is skipped.
			if ( dg != null ) { dg.SetActive(false); }
			
			gameObject.AddComponent<AssetResourceLoadMessage>();

			// デバッグGUI
			debugGUI = gameObject.AddComponent<DebugGUI>();
			
			
			// サウンドボリューム
			SoundVolumeSetting.ApplyVolumeToSoundUtil();
			
			// Asset resources are set up before the table load below starts.
			AssetResourceSetting resourceSetting = AssetResourceSetting.MakeFromResourceFile("ActionPartLoadSetting");
			AssetResource.Initialize(resourceSetting);
			
			// ActionTableの読み込みを待ち
			ActionTableUtil.Initialize( ()=>
			{
				// gameData and Context do not exist until this runs, so the test components must
				// not use them earlier.
				OnEndInitialize();
				return;
			});
		}
		
		// 可能な限りTableなどの読み込みなどを終了した後に呼ばれる
		void OnEndInitialize()
		{
			
			// ゲームデータの生成
			gameData = new ActionData();
			
			// コントローラ初期化
			Context.Initialize(gameObject);

			// テスト用の情報の追加用
			List<TestCmp<SmallStageTest>> list = new List<TestCmp<SmallStageTest>>();
			AddTestComponents( list );
			
			// TestCmpの初期化
			list.ForEach( (_t) => {
				// Two separate passes, so every component has received TestReady with this host
				// before any component gets TestStart.
				_t.TestReady(this);
			});
			
			list.ForEach( (_t) => {
				_t.TestStart();
			});
		}

		// テスト用のTestCmpを使用する場合はこの関数内で追加する
		void AddTestComponents( List<TestCmp<SmallStageTest>> list )
		{
			// Components are attached even when their flag is false, and AddComponentIfNotExist
			// reuses one already on the GameObject. The value returned by Initialize is what goes
			// into the list.
			list.Add(gameObject.AddComponentIfNotExist<Test.SmallS.ServicePlayButton>().Initialize(servicePlayButtonTestFlg));
			list.Add(gameObject.AddComponentIfNotExist<Test.SmallS.MagicPlugTest>().Initialize(magicPlugTestFlg));
			list.Add(gameObject.AddComponentIfNotExist<Test.SmallS.StartSceneCameraPosition>().Initialize(startSceneCameraPositionFlg));
			list.Add(gameObject.AddComponentIfNotExist<Test.SmallS.FigureNeighborhoodGizmoTest>().Initialize(figureNeighborhoodGizmoTestFlg));
			list.Add(gameObject.AddComponentIfNotExist<Test.SmallS.BeamPlugTest>().Initialize(beamTestFlg));
		}
		
		public List<PrayerInfo> MakePrayerCandidateList()
		{
			List<PrayerInfo> list = new List<PrayerInfo>();
			
			// ドロップ祈り人情報
			if( !string.IsNullOrEmpty(dropPrayer1) ) { list.Add(gameData.MakePrayerInfo(dropPrayer1, -1)); };
			if( !string.IsNullOrEmpty(dropPrayer2) ) { list.Add(gameData.MakePrayerInfo(dropPrayer2, -1)); };
			if( !string.IsNullOrEmpty(dropPrayer3) ) { list.Add(gameData.MakePrayerInfo(dropPrayer3, -1)); };

			return list;
		}

		// 宝箱個数分の情報リストを生成
		public List<TreasureInfo> MakeTreasureInfoList()
		{
			List<TreasureInfo> list = new List<TreasureInfo>();

			TreasureInfo info1 = null, info2 = null, info3 = null;
			// Same cascade as in the result test, but null treasure infos are dropped, so the list
			// can be shorter than treasureBoxCount.
			if ( treasureBoxCount >= 1 ) { info1 = treasure1.MakeTreasureInfo(gameData); }
			if ( treasureBoxCount >= 2 ) { info2 = treasure2.MakeTreasureInfo(gameData); }
			if ( treasureBoxCount >= 3 ) { info3 = treasure3.MakeTreasureInfo(gameData); }
			
			if(info1 != null) {list.Add(info1);}
			if(info2 != null) {list.Add(info2);}
			if(info3 != null) {list.Add(info3);}
			return list;
		}
	}
}
#endregion


#region SmallStageTest以下のThe Test
namespace Test.FUITest
{
	// ビーム出現テスト
	public class BeamTest : TestCmp<StageItemTest>
	{
		// 生成時のビーム
		Beam beam;
		
		public override void MainReady()
		{
			// ビーム用のボタン
			m.debugGUI.AddLabel("BeamTest");
			
			// ビーム開始
			m.debugGUI.AddButton("開始", ()=>
			{
				// Each press makes a new beam from m.beamID and replaces the field, then starts it
				// moving from goTop1, facing left.
				beam = m.stageItemMaker.MakeBeam(m.beamID);
				beam.onEnd += ()=>{
				};
				
				beam.StartMove(m.goTop1.transform, m.actionTool.soundMaker, Facing.L);
			});
			
			// ビーム終了
			m.debugGUI.AddButton("終了", ()=>
			{
			});
		}
	}

	
	// 弾テスト
	public class BulletTest : TestCmp<StageItemTest>
	{
		LogicWaitTimer waitTimer;
		/// <summary>
		/// Sets a speed of 60 along +x on each new bullet's rigidbody.
		/// </summary>
		Vector2 initialVelocity = new Vector2(60.0f, 0.0f);
		Bullet moveBullet;
		
		public override void MainReady()
		{
			waitTimer = new LogicWaitTimer();
			
			// ボタン
			m.debugGUI.AddLabel("BulletTest");

			// 弾生成
			m.debugGUI.AddButton("作成", ()=>
			{
				MakeBullet();
			});

			// 反射させる
			m.debugGUI.AddButton("反射", ()=>
			{
				if(moveBullet == null) {return;}
				// Reflects the most recent bullet at its own body position.
				moveBullet.Reflect(m.actionTool.effectMaker, moveBullet.bodyPosition);
			});
		}

		// 弾の作成
		void MakeBullet()
		{
			Bullet bullet = m.stageItemMaker.MakeBullet(m.gunBulletID);
			
			// 速度設定
			bullet.rigidbody2D.velocity = initialVelocity;
			
			// 弾をstage内に表示する
			Util.AddChildKeepLocalParam( m.goTop1, bullet.gameObject );

			// タイマー設定
			waitTimer.Start(5.0f, (n)=>
			{
				// Each bullet is destroyed 5 seconds after it is made, on the logic timer,
				// whichever bullet moveBullet points to by then.
				Object.Destroy(bullet.gameObject);
			});
			
			moveBullet = bullet;
		}
		
		// 弾の削除
		void ClearBullet()
		{
			Object.Destroy(moveBullet.gameObject);
		}

	}

	// CrashItemのテスト
	public class SkullTowerTest : TestCmp<StageItemTest>
	{
		SkullTower skullTower;
		float remainHP;
		
		public override void MainReady()
		{
			// ボタン
			m.debugGUI.AddLabel("CrashItemTest");

			// ゲーム開始
			MakeCrashItem();
			
			// クリア
			m.debugGUI.AddButton("クリア", ()=>
			{
				// Destroys the old tower before making a new one, so only one exists at a time.
				if( skullTower != null )
				{
					Object.Destroy(skullTower.gameObject);
					skullTower = null;
				}
				
				MakeCrashItem();
			});

			m.debugGUI.AddButton("カウントダウン開始", ()=>
			{
				skullTower.StartCountDown(Logic.logicTime, 10.0f, ()=>{});
			});
			
			m.debugGUI.AddButton("時間切れエフェクト", ()=>
			{
				skullTower.TimeOutAnimation(()=>{});
			});
			
			m.debugGUI.AddButton("ダメージ", ()=>
			{
				// Starting from 1.0, each press lowers the HP rate by 0.1 with a floor of 0, and
				// isAlive turns false once it reaches 0.
				remainHP = Mathf.Max(0.0f, remainHP - 0.1f);
				CrashItemDamageActionInfo damageInfo = new CrashItemDamageActionInfo
				{
					hitPosition = skullTower.bodyPosition,
					remainHPRate = remainHP
				};
				damageInfo.isAlive = remainHP > 0.0f;
				damageInfo.hitPosition = skullTower.bodyPosition;
				
				skullTower.Damage(damageInfo);
				
				UpdateLabelGUI();
			}
			);
		}
		
		// CrashItemの生成
		void MakeCrashItem()
		{
			// HP is reset to full each time a tower is made, and the tower is parented under this
			// component's GameObject.
			remainHP = 1.0f;
			skullTower = m.stageItemMaker.MakeCrashItem(m.skullTowerID) as SkullTower;
			skullTower.onDownEnd += ()=>{
			};
			
			Util.AddChildKeepLocalParam( gameObject, skullTower.gameObject );

			// 移動開始
			skullTower.MoveStart();
			
			// GUIラベルの更新
			UpdateLabelGUI();
		}
		
		void UpdateLabelGUI()
		{
			m.labelGUI.text = string.Format("hp:{0}",remainHP );
		}
	}

	// ExtendTimeItemのテスト
	public class ExtendTimeItemTest : TestCmp<StageItemTest>
	{
		ExtendTimeItem extendTimeItem;
		
		public override void MainReady()
		{
			// ボタン
			m.debugGUI.AddLabel("ExtendTimeItemTest");

			// ゲーム開始
			MakeExtendTimeItem();
			
			// クリア
			m.debugGUI.AddButton("クリア", ()=>
			{
				if( extendTimeItem != null )
				{
					Object.Destroy(extendTimeItem.gameObject);
					extendTimeItem = null;
				}
				
				MakeExtendTimeItem();
			});

			
			m.debugGUI.AddButton("Touch", ()=>
			{
				extendTimeItem.PlayTouchAnimation();
			}
			);
		}
		
		// ExtendTimeItemの生成
		void MakeExtendTimeItem()
		{
			// Makes a new ExtendTimeItem and parents it under this component's GameObject.
			extendTimeItem = m.stageItemMaker.MakeExtendTimeItem();
			Util.AddChildKeepLocalParam( gameObject, extendTimeItem.gameObject );
		}
	}
}
#endregion
