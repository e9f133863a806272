/*
 * Drives the debug title screen as a task. OnReady loads the title scene additively, and
 * OnSceneLoadEnd calls ReadyEnd only after the lobby's initial data has loaded. OnSwitched
 * subscribes to the UI's events and OnDeactive removes them. A tap leads through a party dialog
 * and a stage dialog to an ActionPartTask started through LoadingTask, and OnGameEndReport writes
 * boss HP back to ActionDebugSetting between runs. Other buttons start a gacha with fixed prayer
 * lists, the prayer relation screen, the quest tutorial or the settings task; the launched tasks
 * get this task as nextTask.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Game;
using Prirerex;

namespace ValriNex{
/// <summary>
/// タイトルタスク
/// </summary>
public class ActionTitleTask : TaskNode {
	PartyInfo initialPartyInfo;
	ActionTitleUI titleUI;
	/// <summary>
	/// Set in OnPartySelect; OnStageSelect hands this same object to the part task.
	/// </summary>
	PartyInfo partyInfo;
	/// <summary>
	/// Recreated on every OnSwitched and used to build party, fighter and prayer infos.
	/// </summary>
	ActionData gameData;
	ActionLobbyTask lobbyTask;
	/// <summary>
	/// Used only to delay the end callback in OnGameEndReport.
	/// </summary>
	WaitTimerSecond waitTimer;

	public ActionTitleTask(){
		waitTimer = new WaitTimerSecond();
	}

	/// 準備開始
    public override void OnReady(TaskTransitionInfo info){
		waitTimer.Clear();
		SoundVolumeSetting.ApplyVolumeToSoundUtil();
		// The UI component arrives in OnSceneLoadEnd once the loaded scene reports its load end.
		ActionPartRoot.Get().SceneLoad<ActionTitleUI>( ActionPartSceneType.ActionTitle, OnSceneLoadEnd, SceneLoader.LoadType.Additive  );
	}

	/// タイトル画面読み込み終了
	void OnSceneLoadEnd( ActionTitleUI ui ){
		titleUI = ui;
		titleUI.buildDate = Util.ResourceLoadString("Date");
		titleUI.buildRevision = Util.ResourceLoadString("Revision");

		// ReadyEnd runs only from the lobby task's completion callback, so becoming ready waits
		// for that data load.
		lobbyTask = GetParent<ActionLobbyTask>();
		lobbyTask.LoadInitialData( titleUI.dialogParent, ()=>{
			this.ReadyEnd();
		});
		
	}

	/// 表示切り替え
	public override void OnSwitched(TaskTransitionInfo info){
		// プレイデータ作成
		gameData = new ActionData();

		// 初期パーティ情報
		if( initialPartyInfo == null ){
			// Built once; later switches keep the first party info.
			initialPartyInfo = gameData.MakePartyInfo( "PARTY4" );
		}

		// BGM再生
		SoundUtil.PlayBGMIfNotPlaying( lobbyTask.soundMaker.GetBGM("TITLE"), true);

		// These handlers are added every time the screen is switched to, and OnDeactive removes
		// them.
		titleUI.onTouch += OnTouch;
		titleUI.onSetting += OnSetting;
		titleUI.onGacha += OnGacha;
		titleUI.onPrayerRelation += OnPrayerRelation;
		titleUI.onQuestTutorial += OnQuestTutorial;
	}

	/// 非表示
	public override void OnDeactive(TaskTransitionInfo info){
		// Touch is turned off first so taps during the transition are ignored by the UI.
		titleUI.touchEnabled = false;
		titleUI.onTouch -= OnTouch;
		titleUI.onSetting -= OnSetting;
		titleUI.onGacha -= OnGacha;
		titleUI.onPrayerRelation -= OnPrayerRelation;
		titleUI.onQuestTutorial -= OnQuestTutorial;
	}

	/// 破棄
    public override void OnExit(TaskTransitionInfo info){
		// titleUI is still null if the scene never finished loading.
		if( titleUI!=null ) GameObject.Destroy(titleUI.gameObject);
	}


	/// 画面タップ
	void OnTouch(){
		// Touch stays off while the dialogs are open; the empty-selection paths below turn it back
		// on.
		titleUI.touchEnabled = false;

		SelectDialog dialog = SelectDialog.MakeDialog();
		for(int i=0;i<DefParty.masterTable.Count;i++){
			dialog.AddItem( DefParty.masterTable[i].partyID, DefParty.masterTable[i].partyName  );
		}
		dialog.titleCaption = "パーティ選択";
		dialog.Show( titleUI.dialogParent, OnPartySelect );
	}

	/// パーティ選択
	void OnPartySelect( string partyid ){
		// A null or empty id is taken as no selection: touch is re-enabled and the flow stops.
		if( string.IsNullOrEmpty( partyid ) ){
			titleUI.touchEnabled = true;
			return;
		}

		// パーティ情報作成
		partyInfo = gameData.MakePartyInfo( partyid );

		// ステージ選択ダイアログを直接開く
		SelectDialog dialog2 = SelectDialog.MakeDialog();
		foreach( DefStage.Row row in DefStage.masterTable ){
			dialog2.AddItem( row.stageID, row.name  );
		}
		dialog2.titleCaption = "ステージ選択";
		dialog2.Show( titleUI.dialogParent, OnStageSelect );
	}

	/// ステージ選択
	void OnStageSelect( string stage_id ){
		if( string.IsNullOrEmpty( stage_id ) ) {
			titleUI.touchEnabled = true;
			return;
		}

		// テストボス開始
		foreach( FighterInfo fighter in partyInfo.fighterInfoList ){
			fighter.hp = fighter.maxHP;
			fighter.shield = fighter.maxShield;
		}
		// A fresh local ActionData shadows the field here and is used only for the stage info.
		ActionData gameData = new ActionData();
		ActionPartTask partTask = this.rootNode.FindChild<ActionPartTask>();
		partTask.stageInfo = gameData.MakeStageInfo( stage_id );
		partTask.partyInfo = partyInfo;
		partTask.bossMaxHP = 10000;
		// Read from ActionDebugSetting, which OnGameEndReport overwrites after boss quests, so
		// successive runs continue from the last remaining HP out of 10000.
		partTask.bossHP = ActionDebugSetting.bossHP;
		partTask.bossRank = 1;
		partTask.bossFightCount = 1;
		partTask.nextTask = this;
		partTask.gameEndReport = OnGameEndReport;
		partTask.startSkitScripts = GetStartSkitScripts();
		partTask.dailyQuestClearRankInfo = new DailyQuestClearRankInfo( 3,2,1, "3波撃破" , "2波撃破" , "1波撃破" , "撃破できず" );
		this.rootNode.FindChild<LoadingTask>().SetCurrentTo( partTask );

	}

	/// 設定画面へ
	void OnSetting(){
		titleUI.touchEnabled = false;
		// Switches to the sibling SettingTask through the sibling FadeTask.
		this.GetSibling<FadeTask>().SetCurrentTo( this.GetSibling<SettingTask>() );
	}


	/// ガチャ祈り人選択
	void OnGacha(){
		SelectDialog prayerdialog = SelectDialog.MakeDialog();
		prayerdialog.titleCaption = "ガチャ排出祈り人選択";
		prayerdialog.AddItem( PrayerRarity.S1.ToString(), "コモン" );
		prayerdialog.AddItem( PrayerRarity.S2.ToString(), "レア" );
		prayerdialog.AddItem( PrayerRarity.S3.ToString(), "Sレア" );
		prayerdialog.AddItem( PrayerRarity.S4.ToString(), "SSレア" );
		// rescure5 is a plain string id rather than a PrayerRarity name; OnSelectPrayer matches it
		// separately.
		prayerdialog.AddItem( "rescure5", "5人救出" );
		prayerdialog.Show( titleUI.dialogParent, OnSelectPrayer );
	}

	/// 祈り人影絵を直接見るボタン
	void OnPrayerRelation(){
		Game.PrayerRelationTask relationTask = rootNode.FindChild<Game.PrayerRelationTask>();
		// Sets the relation task's local-data debug flag, sets this task as its nextTask and
		// switches to it through FadeTask.
		relationTask.useLocalDataForDebug = true;
		relationTask.nextTask = this;
		rootNode.FindChild<Game.FadeTask>().SetCurrentTo( relationTask );
	}

	/// ガチャで登場しうる祈り人
	void OnSelectPrayer( string id ){
		List<PrayerInfo> prayerlist = new List<PrayerInfo>();
		// Each rarity option yields three prayers: index 0 of the chosen rarity and indices 1 and
		// 2 of the next lower one, with S1 using S1 for all three. For S3 that is the first S3
		// row, then the second and third S2 rows.
		if( id == PrayerRarity.S1.ToString() ){
			prayerlist.Add( SelectRarityPrayer( PrayerRarity.S1, 0 ) );
			prayerlist.Add( SelectRarityPrayer( PrayerRarity.S1, 1 ) );
			prayerlist.Add( SelectRarityPrayer( PrayerRarity.S1, 2 ) );
		} else if( id == PrayerRarity.S2.ToString() ){
			prayerlist.Add( SelectRarityPrayer( PrayerRarity.S2, 0 ) );
			prayerlist.Add( SelectRarityPrayer( PrayerRarity.S1, 1 ) );
			prayerlist.Add( SelectRarityPrayer( PrayerRarity.S1, 2 ) );
		} else if( id == PrayerRarity.S3.ToString() ){
			prayerlist.Add( SelectRarityPrayer( PrayerRarity.S3, 0 ) );
			prayerlist.Add( SelectRarityPrayer( PrayerRarity.S2, 1 ) );
			prayerlist.Add( SelectRarityPrayer( PrayerRarity.S2, 2 ) );
		} else if( id == PrayerRarity.S4.ToString() ){
			prayerlist.Add( SelectRarityPrayer( PrayerRarity.S4, 0 ) );
			prayerlist.Add( SelectRarityPrayer( PrayerRarity.S3, 1 ) );
			prayerlist.Add( SelectRarityPrayer( PrayerRarity.S3, 2 ) );
		} else if( id == "rescure5" ){
			// Ten prayers from S4 down to S1; OnGachaResultEnd rebuilds this same list on Retry.
			prayerlist.Add( SelectRarityPrayer( PrayerRarity.S4, 0 ) );
			prayerlist.Add( SelectRarityPrayer( PrayerRarity.S3, 1 ) );
			prayerlist.Add( SelectRarityPrayer( PrayerRarity.S3, 2 ) );
			prayerlist.Add( SelectRarityPrayer( PrayerRarity.S3, 0 ) );
			prayerlist.Add( SelectRarityPrayer( PrayerRarity.S2, 1 ) );
			prayerlist.Add( SelectRarityPrayer( PrayerRarity.S2, 2 ) );
			prayerlist.Add( SelectRarityPrayer( PrayerRarity.S2, 0 ) );
			prayerlist.Add( SelectRarityPrayer( PrayerRarity.S1, 1 ) );
			prayerlist.Add( SelectRarityPrayer( PrayerRarity.S1, 2 ) );
			prayerlist.Add( SelectRarityPrayer( PrayerRarity.S1, 0 ) );
		} else {
			// Any other id, including null or empty, returns without starting the gacha.
			return;
		}

		// Every gacha gets a newly made fighter from "SWORD0".
		FighterInfo fighter = gameData.MakeFighterInfo("SWORD0", FighterPlace.First );

		GachaTask gachaTask = this.rootNode.FindChild<GachaTask>();
		gachaTask.nextTask = this;
		gachaTask.fighterInfo = fighter;
		gachaTask.prayerInfoList = prayerlist;
		gachaTask.redirectResult = false;
		gachaTask.gachaResultEnd = OnGachaResultEnd;
		this.rootNode.FindChild<LoadingTask>().SetCurrentTo( gachaTask );
	}

	/// ガチャ報酬演出終了
	void OnGachaResultEnd( GachaResultButtonType button, DialogParent dialogparent, System.Action<GachaNextState> endaction ){
		// On Retry the gacha task is re-armed with a new fighter and the ten-prayer list before
		// endaction tells it to retry. Any other button ends it.
		if( button == GachaResultButtonType.Retry ){
			GachaTask gachaTask = this.rootNode.FindChild<GachaTask>();
			gachaTask.nextTask = this;
			gachaTask.fighterInfo = gameData.MakeFighterInfo("SWORD0", FighterPlace.First );
			List<PrayerInfo> prayerlist = new List<PrayerInfo>();
			prayerlist.Add( SelectRarityPrayer( PrayerRarity.S4, 0 ) );
			prayerlist.Add( SelectRarityPrayer( PrayerRarity.S3, 1 ) );
			prayerlist.Add( SelectRarityPrayer( PrayerRarity.S3, 2 ) );
			prayerlist.Add( SelectRarityPrayer( PrayerRarity.S3, 0 ) );
			prayerlist.Add( SelectRarityPrayer( PrayerRarity.S2, 1 ) );
			prayerlist.Add( SelectRarityPrayer( PrayerRarity.S2, 2 ) );
			prayerlist.Add( SelectRarityPrayer( PrayerRarity.S2, 0 ) );
			prayerlist.Add( SelectRarityPrayer( PrayerRarity.S1, 1 ) );
			prayerlist.Add( SelectRarityPrayer( PrayerRarity.S1, 2 ) );
			prayerlist.Add( SelectRarityPrayer( PrayerRarity.S1, 0 ) );
			gachaTask.prayerInfoList = prayerlist;
			gachaTask.redirectResult = false;
			gachaTask.gachaResultEnd = OnGachaResultEnd;
			endaction( GachaNextState.Retry );
		}else{
			endaction( GachaNextState.End );
		}
	}

	/// 選択祈り人取得
	PrayerInfo SelectRarityPrayer( PrayerRarity rarity, int index ){
		// index counts only among rows of the given rarity, in table order: S2 with index 1 picks
		// the second S2 row.
		IEnumerable<DefPrayer.Row> tmp1 = DefPrayer.masterTable.Where( (DefPrayer.Row _row)=>{ return _row.rarity == rarity; });
		IEnumerable<DefPrayer.Row> tmp2 = tmp1.Where( (DefPrayer.Row _row, int _n)=>{ return _n == index; });
		DefPrayer.Row prayerrow = tmp2.FirstOrDefault();
		// The table needs at least index+1 rows of each requested rarity; the lists above use
		// indices up to 2.
		Log.Assert( prayerrow!=null, "rarity:{0} index:{1} の祈り人が見つかりません", rarity, index );
		PrayerInfo prayerinfo = gameData.MakePrayerInfo( prayerrow.prayerID, -1 );
		// newFlg comes from a random draw, so the new marker can differ between runs.
		prayerinfo.newFlg = ( ActionUtil.RandomRangeInt(0,1)==0 );
		return prayerinfo;
	}

	// ゲーム終了の報告があったら通信する
	void OnGameEndReport( GameResult result, System.Action end ){
		// A null result returns at once.
		if( result==null ) return;

		// ボスHP更新
		if( result.questType == QuestType.Boss ){ ActionDebugSetting.bossHP = result.afterBossHP; }

		// ステージのウルスカスコアをマージ
		UruSkullScore totalscore1 = Logic.status.startUruSkullScore;
		UruSkullScore totalscore2 = Logic.status.stageScore.uruSkullScore;
		// The reward total is the start-of-quest score plus the stage score, both read from
		// Logic.status.
		UruSkullScore totalscore = UruSkullScore.ScoreSum( totalscore1, totalscore2 );
		result.resultReward.SetTotalUruSkullScore( totalscore );


		// クエスト終了スキット
		result.resultReward.SetQuestEndScripts( GetEndSkitScripts() );

		Log.Info( "通信中....");

		// end is called after a 0.1 second wait, between the two log lines.
		waitTimer.Start(0.1f, (int _n)=>{
			Log.Info( "通信終了");
			end();
		});
	}

	void OnQuestTutorial(){
		ActionPartDataMaker partDataMaker = new ActionPartDataMaker();

		// パーティ情報作成
		ActionPartTask partTask = this.rootNode.FindChild<ActionPartTask>();
		// ActionPartDataMaker configures the tutorial part task; only nextTask is set here.
		partDataMaker.SetTutorialActionPartTask( partTask );
		partTask.nextTask = this;

		this.rootNode.FindChild<LoadingTask>().SetCurrentTo( partTask );
	}

	// パーティ情報を部分更新する
	void UpdatePartyFighter( PartyInfo partydest, List<FighterInfo> srcfighters ){
		// Fighters are matched by serial, and source fighters with no match in partydest are
		// skipped. A matched fighter also gets hp and shield reset to the new maxima and the
		// action params copied in.
		foreach( FighterInfo srcfighter in srcfighters ){
			FighterInfo srcf = srcfighter;
			int id = partydest.fighterInfoList.FindIndex( (FighterInfo _f)=>{ return _f.serial == srcf.serial; } );
			if( id >= 0 ){
				FighterInfo destf = partydest.fighterInfoList[id];
				destf.maxHP = srcfighter.maxHP;
				destf.hp = srcfighter.maxHP;
				destf.attack = srcfighter.attack;
				destf.defense = srcfighter.defense;
				destf.maxShield = srcfighter.maxShield;
				destf.shield = srcfighter.maxShield;
				destf.exp = srcfighter.exp;
				srcfighter.actionParamInfo.CopyTo( destf.actionParamInfo );
			}
		}
	}

	/// クエスト開始スキット
	List<string> GetStartSkitScripts(){
		// Returns two scripts, each made of two message commands joined together.
		List<string> result = new List<string>();

		string script_1 = ""; 
		script_1 += MakeMessageCommand("スクリプト1開始メッセージ");
		script_1 += MakeMessageCommand("メッセージ2");
		result.Add( script_1 );

		string script_2 = ""; 
		script_2 += MakeMessageCommand("スクリプト2開始メッセージ");
		script_2 += MakeMessageCommand("メッセージ2");
		result.Add( script_2 );

		return result;
	}

	/// クエスト終了スキット
	List<string> GetEndSkitScripts(){
		List<string> result = new List<string>();

		string script_1 = ""; 
		script_1 += MakeMessageCommand("スクリプト1終了メッセージ");
		script_1 += MakeMessageCommand("メッセージ2");
		result.Add( script_1 );

		string script_2 = ""; 
		script_2 += MakeMessageCommand("スクリプト2終了メッセージ");
		script_2 += MakeMessageCommand("メッセージ2");
		result.Add( script_2 );

		return result;
	}

	// 表示コマンド作成
	string MakeMessageCommand( string msg ){
		// The doubled braces are string.Format escapes: "Hi" becomes "message null {", then "Hi",
		// then "}", each ending in a newline.
		return string.Format( "message null {{\n{0}\n}}\n", msg );
	}

}
}
