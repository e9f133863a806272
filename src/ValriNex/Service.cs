/*
 * Runs one stage session through static state. The constructor builds the shared data objects, the
 * controller list and the quest-start skit controller once. Ready moves the status from None to
 * Ready and loads assets; when loading ends it initializes the logic and controllers, preloads
 * enemies and then calls endready. Start moves to Game and plays the skit, whose end starts the
 * logic, the controllers and the stage BGM. ServiceInternalRequest.ServiceEnd moves to End, and
 * Clear tears everything down and returns to None so Ready can run again.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ValriNex
{
	/// <summary>
	///
	/// Service(演出)プログラム
	/// 
	/// ステージを遊ぶプログラムです
	/// 
	/// </summary>		
	public static class Service
	{
		/// <summary>外部とのやり取りデータ</summary>
		public static ServiceAsset			serviceAsset		{ get; private set; }
		/// <summary>外部イベント</summary>
		public static ServiceEvent			serviceEvent		{ get; private set; }
		/// <summary>サービス内部イベント</summary>
		public static ServiceInternalEvent	internalEvent		{ get; private set; }
		/// <summary>サービス内部リクエスト</summary>
		public static ServiceInternalRequest internalRequest	{ get; private set; }
		/// <summary>Serviceの今のステータス</summary>
		public static ServiceStatus			serviceStatus		{ get; set; }
		/// <summary>ゲームの処理結果</summary>
		public static ServiceResult			serviceResult		{ get; set; }
		/// <summary>デバッグオプション</summary>
		public static ServiceDebugOption	serviceDebugOption	{ get; set; }




		/// <summary>ASSETのロードの進捗率</summary>
		public static float loadProgress
		{
			// Asset loading fills 0 to 0.8 and enemy preloading fills 0.8 to 1.0, each from the
			// global remaining size against the size recorded at its start. For example, loadSize
			// 100 with 25 left gives (1 - 0.25) × 0.8 = 0.6, and an enemy loadSize 50 with 10 left
			// gives 0.8 × 0.2 + 0.8 = 0.96. Outside Ready the value is 0; in Ready with nothing
			// loading it is 1.
			get
			{
				float progress;
				EnemyPreLoadCtl enemyPreLoadCtl = GetCtl<EnemyPreLoadCtl>();
				if ( serviceStatus == ServiceStatus.Ready )
				{
					progress = 1.0f;					
					if ( serviceAsset.nowLoading )
					{
						// A zero loadSize skips the division and leaves progress at 1.
						if ( serviceAsset.loadSize > 0 )
							progress = ( 1.0f - (float)Prirerex.AssetResource.loadRemainSize / (float)serviceAsset.loadSize ) * 0.8f;
					}
					else if ( enemyPreLoadCtl.nowLoading )
					{
						if ( enemyPreLoadCtl.loadSize > 0 && enemyPreLoadCtl.loadSize > 0 )
							progress = ( 1.0f - (float)Prirerex.AssetResource.loadRemainSize / (float)enemyPreLoadCtl.loadSize ) * 0.2f + 0.8f;
					}
				}
				else
				{
					progress = 0.0f;
				}
					
				// The clamp holds the value in 0 to 1 even if the global remaining size exceeds
				// the recorded load size.
				return Prirerex.Util.Clamp<float>( progress, 0.0f, 1.0f );
			}
		}





		/// <summary>ゲーム終了後の処理</summary>
		public static System.Action<GameResult, System.Action> gameEndReport 
		{
			get;
			set;			
		}





		/// <summary>
		/// コントローラを取得
		/// </summary>
		public static T GetCtl<T>() where T : Ctl
		{
			// The quest-start skit controller is kept apart from this list and is not reachable
			// through GetCtl.
			return serviceCtlList.GetCtl<T>();
		}


		private static QuestStartSkitCtl	questStartSkitCtl;
		private static CtlList				serviceCtlList;
		private static bool					serviceCtlFlg;





		/// <summary>
		/// static変数の初期化
		/// </summary>
		static Service()
		{
			// データクラスを初期化
			serviceDebugOption	= new ServiceDebugOption();
			serviceStatus		= ServiceStatus.None;
			serviceEvent		= new ServiceEvent();
			internalRequest		= new ServiceInternalRequest();
			internalEvent		= new ServiceInternalEvent();
			serviceAsset		= new ServiceAsset();
	
			//	コンポーネントを作成
			serviceCtlList = new CtlList();
			serviceCtlList.Add( new WayGraphCtl() );
			serviceCtlList.Add( new ProgressGaugeCtl() );
			serviceCtlList.Add( new CameraCtl() );
			serviceCtlList.Add( new UruSpecialCtl() );
			serviceCtlList.Add( new PlugCtl() );
			serviceCtlList.Add( new AutoManualCtl() );
			serviceCtlList.Add( new HudRemainTimeCtl() );
			serviceCtlList.Add( new MessageCtlNormalQuest() );
			serviceCtlList.Add( new MessageCtlDailyQuest() );
			serviceCtlList.Add( new MessageCtlBossQuest() );
			serviceCtlList.Add( new CountDownCtl() );
			serviceCtlList.Add( new DebugUICtl() );
			serviceCtlList.Add( new HudPartyCtl() );
			serviceCtlList.Add( new HudSkullCounterCtl() );
			serviceCtlList.Add( new HudEyeCtl() );
			serviceCtlList.Add( new DeathWindDialogCtl() );
			serviceCtlList.Add( new PlaySpeedCtl() );
			serviceCtlList.Add( new EnemyPreLoadCtl() );
			serviceCtlList.Add( new HudBossHPCtl() );
			serviceCtlList.Add( new HudPrayerDropCtl() );
			serviceCtlList.Add( new HudMemberGoalCtl() );
			serviceCtlList.Add( new PrayerCutinCtl() );
			serviceCtlList.Add( new UruTouchCtl() );

			// ストーリースキット
			questStartSkitCtl = new QuestStartSkitCtl();
			// The skit's end is what starts gameplay, so Start itself only starts the skit.
			questStartSkitCtl.onSkitEnd += OnQuestStartSkitEnd;
		}




		/// <summary>
		/// 使用前に準備する
		/// </summary>
		public static void Ready
			(
				GameObject				root,				//	プレハブのインスタンスのシーン階層のルートオブジェクト
				StageInfo				stageinfo,			//	ステージ情報
				PartyInfo				partyinfo,			//	パーティ情報
				int						boss_fight_count,	//	ボス対戦回数
				float					prayerdroprate,		//	祈りのしずくドロップ率(この値に指定しなければドロップしない)
				System.Action<GameResult, System.Action>	report,		//	ゲーム終了レポート処理
				UruSkullScore			startscore,			//	引き継ぎうるスコア
				List<string>			startskitscripts,	//	ステージ開始スクリプトスキット
				DailyQuestClearRankInfo	dailyquestinfo,		//	デイリークエストのクリアランク情報
				System.Action			endready			//	準備完了時の処理
			)
		{
			// Ready may only run from None, that is, after construction or after Clear.
			Prirerex.Log.Assert( serviceStatus == ServiceStatus.None, "すでに開始済み" );
			Prirerex.Log.Assert( startscore != null, "startscore is null" );

			Prirerex.Util.NeverSleep( true );
			Resources.UnloadUnusedAssets();
			ItemZPosition.Clear();	

			// 静的context
			Context.Initialize( root );


			//るーんとして動く
			serviceStatus = ServiceStatus.Ready;
	

			//サーバーにサービス結果であるPOSTするときのデータ
			serviceResult = null;

			//ゲーム終了レポート
			gameEndReport = report;

			//ボス情報チェック
			if ( stageinfo.questType == QuestType.Boss )
			{
				// These checks only log; Ready carries on with the given values.
				if ( stageinfo.useBossInfo == null )
					Prirerex.Log.Error( "ボスランク指定が異常な可能性があります bossRank:{0}", stageinfo.bossRank ); 

				if ( boss_fight_count <= 0 )
					Prirerex.Log.Error( "ボス対戦回数が異常 boss_fight_count:{0}", boss_fight_count );
			}

			// The status is already Ready while this load runs, which is what lets loadProgress
			// report it.
			serviceAsset.Load(	stageinfo, partyinfo,
				() => {
					Context.hud.SetSoundMaker( serviceAsset.soundMaker );
					internalRequest.Initialize();
					Logic.Initialize();
					// PreReady runs on every controller and the skit before Logic.Ready, and Ready
					// runs after it; UruSpecialCtl.Ready, for one, reads Logic.status, which is
					// set up by then.
					serviceCtlList.PreReady();
					questStartSkitCtl.PreReady();
					Logic.Ready( stageinfo, partyinfo, boss_fight_count, prayerdroprate, startscore, startskitscripts, dailyquestinfo );	//	ゲームロジックの準備完了まで時間が掛かる場合
					serviceCtlList.Ready();
					questStartSkitCtl.Ready();
				
					// endready is called only after the enemy preload has finished, not when asset
					// loading ends.
					GetCtl<EnemyPreLoadCtl>().LoadStart( () =>	// 出現エネミー事前ロード開始
					{
						if ( endready != null )
							endready();
					});
				});
		}



		/// <summary>
		/// ゲーム開始
		/// </summary>
		public static void Start()
		{
			Prirerex.Log.Assert( serviceStatus == ServiceStatus.Ready, "すでに開始済み" );
			
			serviceStatus = ServiceStatus.Game;

			questStartSkitCtl.Start();
		}




		/// <summary>
		/// ストーリースキットが終わったときの処理
		/// </summary>
		private static void OnQuestStartSkitEnd()
		{
			Logic.Start();
			serviceCtlList.Start();
			
			AudioClip intro = serviceAsset.soundMaker.GetBGM( Logic.status.stageInfo.bgmIDIntro );
			AudioClip loop  = serviceAsset.soundMaker.GetBGM( Logic.status.stageInfo.bgmID );

			// With an intro clip the intro plays before the loop; otherwise the loop plays on its
			// own.
			if ( intro != null )
			{
				Prirerex.SoundUtil.PlaySeparatedBGM( intro, loop );					
			}
			else
			{				
				Prirerex.SoundUtil.PlayBGM( loop, true );
			}
		}




		/// <summary>
		/// ゲームシーンから抜ける処理を行う
		/// ここで登録したUnity以外のオブジェクトは破棄する
		/// </summary>
		public static void Clear()
		{
			//ゲームが開始されていないときは何もしない
			if ( serviceStatus == ServiceStatus.None ) return;

			Prirerex.SoundUtil.StopBGM();
	
			Prirerex.Util.NeverSleep( false );

			// Controllers are ended before Logic and Context are cleared; UruSpecialCtl.End and
			// WayGraphCtl.End still reach Context.segment.
			serviceCtlList.End();
			questStartSkitCtl.End();
			serviceEvent.Clear();
			internalRequest.Clear();
			internalEvent.Clear();
			serviceAsset.Clear();

			serviceResult 	= null;
	
			Logic.Clear();
			Context.Clear();

			serviceStatus	= ServiceStatus.None;
		}
	} // Service
} // ValriNex
