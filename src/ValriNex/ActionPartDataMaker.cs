/*
 * Converts server records (quests, warriors, prayers, treasures, event rewards) and local table
 * data into the info objects the action part uses. One ActionData instance, created in the
 * constructor, supplies template stage, fighter, item and party records. The builders then
 * overwrite or extend those records with server values. Prayer master rows come from GeneDB and
 * event rows from WebAPI._EventListData. Initialize must run, and its callback must fire, before
 * any builder that asserts isInitialized is called. Prayer IDs and resource IDs share one format:
 * a five-digit zero-padded master ID, an underscore and an evolution level, so 123 and 0 give
 * 00123_0.
 */
using System.Linq;

namespace ValriNex
{
	/// <summary>
	/// APartに必要なデータを作成する
	/// ネット通信側からの調達に対応させない
	/// </summary>
	public class ActionPartDataMaker
	{
		/// <summary>
		/// アクションゲームで使用するデータを作るコンストラクタ
		/// </summary>
		public ActionPartDataMaker()
		{
			// The one ActionData used by every builder below; it provides template records, not
			// server values.
			actionData = new ActionData();
		}

		/// <summary>
		/// 初期化処理を開始する
		/// </summary>
		public void Initialize(System.Action end)
		{

			// Table loading is delegated to ActionTableUtil, which calls end when done;
			// isInitialized reads that same static utility's flag rather than any per-instance
			// state.
			ActionTableUtil.Initialize(end);
		}

		/// <summary>
		/// 初期化終了しているかどうか
		/// </summary>
		public bool isInitialized
		{
			get
			{
				return ActionTableUtil.isInitialized;
			}

		}

		/// <summary>
		/// StageInfoを作成する
		/// </summary>
		/// <returns>生成したStageInfo</returns>
		public StageInfo MakeStageInfo(uint master_quest_id)
		{
			Prirerex.Log.Assert(isInitialized, "初期化されてない");

			//ステージ情報(hard-cord)
			string stage_id = string.Format("{0}", master_quest_id);
			// The master quest ID becomes its decimal string to select the stage template, so
			// quest 105 looks up "105".
			StageInfo stageinfo = actionData.MakeStageInfo(stage_id);

			// Template candidates are dropped; ActionPartTask later registers its own list through
			// SetCandidatePrayerInfo.
			stageinfo.prayerCandidateList.Clear();

			return stageinfo;
		}

		/// <summary>
		/// 骸スコアを作成する
		/// </summary>
		/// <param name="uru1">鼓の数</param>
		/// <param name="uru2">鼓の数</param>
		/// <param name="uru3">鼓の数</param>
		/// <param name="uru4">鼓の数</param>
		/// <param name="dokuro">ドクロスコア</param>
		/// <returns>骸スコア</returns>
		public UruSkullScore MakeUruSkullScore(int uru1, int uru2, int uru3, int uru4, int dokuro)
		{
			Prirerex.Log.Assert(isInitialized, "初期化されてない");

			UruSkullScore score = new UruSkullScore();
			// The four counts map by position to Sky, Wind, Fire and Water, so argument order
			// matters.
			score.SetUruScore(MatterType.Sky  , uru1);
			score.SetUruScore(MatterType.Wind , uru2);
			score.SetUruScore(MatterType.Fire , uru3);
			score.SetUruScore(MatterType.Water, uru4);
			score.skullScore = dokuro;

			return score;
		}


		/// <summary>
		/// 宝箱の情報を作る
		/// </summary>
		/// <param name="treasurelist">宝箱の情報</param>
		public TreasureInfo MakeTreasureInfo(WebAPIData.TreasureList treasurelist)
		{
			Prirerex.Log.Assert(isInitialized, "初期化されてない");

			// Dispatches on item_type. Each branch returns a TreasureInfo with either itemInfo or
			// prayerInfo filled, and item_num as the count.
			if (treasurelist.item_type == (int)ItemType.MEMORY_PIECE)//かけら
			{
				TreasureInfo info = new TreasureInfo();
				info.itemInfo = MakeMemoryPieceItemInfo(treasurelist.item_id);
				info.itemNum = treasurelist.item_num;
				return info;
			}
			else if (treasurelist.item_type == 7)//イベント共通アイテム
			{
				TreasureInfo info = new TreasureInfo();
				// For this type item_id is treated as a master event ID, so the name and icon come
				// from the matching event entry.
				info.itemInfo = MakeLimitedEventItemItemInfo(treasurelist.item_id);
				info.itemNum = treasurelist.item_num;
				return info;
			}
			else if (treasurelist.item_type == (int)ItemType.PRAYER)//願い
			{
				// Only a display-level PrayerInfo is built here: level 1, no genes, skill or voice
				// data, just enough to show the reward.
				WebAPIData.MasterPrayerList prayer = GetMasterPrayerList(treasurelist.item_id);
				int evolution_level = 0;//進化回数(master_prayer_idと遺伝子からサーバーで決められる固定値)
				//一旦作る
				TreasureInfo info = new TreasureInfo();
				info.prayerInfo = new PrayerInfo();

				//一時的に作る必要があるものだけ設定する
				info.prayerInfo.name = prayer.prayer_name;
				info.prayerInfo.level = 1;
				info.prayerInfo.rarity = (PrayerRarity)prayer.prayer_rarity;
				info.prayerInfo.raceType = (RaceType)prayer.prayer_group;
				info.prayerInfo.evolutionLevel = evolution_level;
				info.prayerInfo.prayerResourceInfo = new PrayerResourceInfo();
				// With evolution level 0, master_prayer_id 42 gives the resource ID 00042_0.
				info.prayerInfo.prayerResourceInfo.prayerResourceID = string.Format("{0:00000}_{1}", prayer.master_prayer_id, evolution_level);

				info.itemNum = treasurelist.item_num;
				return info;
			}
			else
			{
				TreasureInfo info = new TreasureInfo();
				// Any other type is resolved by ActionData's item table from the raw type and ID.
				info.itemInfo = actionData.MakeItemInfo(treasurelist.item_type, treasurelist.item_id);
				info.itemNum = treasurelist.item_num;
				return info;
			}
		}

		/// <summary>
		/// タマシイもらったの報酬用の戦士情報を作る
		/// </summary>
		public FighterInfo MakeFighterInfoForGacha(int master_warrior_id, int warrior_attribute, string name)
		{
			// Uses the same ID rule as MakeFighterInfo, but returns the template unchanged, with
			// no server stats applied and no initialization assertion.
			string fighterID = MakeFighterID(master_warrior_id, warrior_attribute, name);
			return actionData.MakeFighterInfo(fighterID, FighterPlace.First);
		}

		/// <summary>
		/// 戦士の情報を作る
		/// </summary>
		/// <param name="place">戦士の場所</param>
		/// <returns>生成した戦士情報</returns>
		public FighterInfo MakeFighterInfo(FighterPlace place, WebAPIData.WarriorList param)
		{
			Prirerex.Log.Assert(isInitialized, "初期化されてない");

			//種類によって切り替え
			string fighterID = MakeFighterID(param.master_warrior_id, param.warrior_attribute, param.warrior_name);

			//戦士情報をデータベースから
			FighterInfo fighterinfo = actionData.MakeFighterInfo(fighterID, place);
			// The template's prayers are cleared so the caller can attach this warrior's own
			// PrayerInfo objects, such as those from MakePrayerInfo.
			fighterinfo.prayerInfoList.Clear();

			// Server values overwrite the template stats, but the template still decides
			// fighterType, which is read below.
			fighterinfo.matterType    = (MatterType)param.warrior_attribute;
			fighterinfo.level         = param.warrior_level;
			fighterinfo.name          = param.warrior_name;
			fighterinfo.level         = param.warrior_level;
			fighterinfo.maxHP         = param.warrior_hp_max;
			fighterinfo.hp            = param.warrior_hp_now;
			fighterinfo.attack        = param.warrior_attack;
			fighterinfo.defense       = param.warrior_defense;
			// Shield starts full, equal to max HP.
			fighterinfo.shield        = fighterinfo.maxHP;
			fighterinfo.maxShield     = fighterinfo.maxHP;
			// SetInitialParam must run before ApplyFighter, which pushes the derived parameters
			// back onto this FighterInfo.
			fighterinfo.fighterParam.SetInitialParam(param.warrior_attack, param.warrior_defense, fighterinfo.fighterType);
			fighterinfo.fighterParam.ApplyFighter(fighterinfo);
			// Prayer slot capacity comes from warrior_slot_max.
			fighterinfo.maxPrayerCount = param.warrior_slot_max;
			return fighterinfo;
		}

		/// <summary>
		/// 選べる祈りの情報を作る
		/// </summary>
	  	/// <returns>生成した選べる祈り情報</returns>
		public PrayerInfo MakeCandidatePrayerInfo(WebAPIData.PrayerCandidateList candidate)
		{
			// Builds a recruit candidate from its master row plus the candidate's own genes,
			// mutations, slots and life seed. Level, tiredness, evolution and lifeSeedMax are
			// fixed at 1, 1, 0 and 10.
			WebAPIData.MasterPrayerList master = GetMasterPrayerList(candidate.master_prayer_id);
			int evolution_level = 0;//進化回数(master_prayer_idと遺伝子からで決められる固定値)
			int prayer_level    = 1;
			int fatigue_level   = 1;
			int life_seed_max   = 10;
			PrayerInfo prayerinfo = new PrayerInfo();
			prayerinfo.candidateID  = candidate.candidate_id;
			// The element comes from the master row's first group gene, not from the candidate
			// gene fields set further down.
			prayerinfo.matterType   = (MatterType)master.prayer_groupgene1;
			prayerinfo.prayerID     = string.Format("{0:00000}_{1}", master.master_prayer_id, evolution_level);
			// Voice defaults to on; only a DefSpecialPrayer entry for this master ID can supply a
			// different hasVoice.
			if (Game.DefSpecialPrayer.ByPrayerID(master.master_prayer_id) != null)
			{
				prayerinfo.hasVoice = Game.DefSpecialPrayer.ByPrayerID(master.master_prayer_id).hasVoice;
			}
			else
			{
				prayerinfo.hasVoice = true;
			}
			prayerinfo.name         = master.prayer_name;
			prayerinfo.raceType     = (RaceType)master.prayer_group;
			prayerinfo.rarity       = (PrayerRarity)master.prayer_rarity;
			prayerinfo.level        = prayer_level;
			prayerinfo.prayerResourceInfo = new PrayerResourceInfo();
			prayerinfo.prayerResourceInfo.prayerResourceID = string.Format("{0:00000}_{1}", master.master_prayer_id, evolution_level);
			prayerinfo.tirednessLevel = fatigue_level;
			prayerinfo.groupGene1   = candidate.prayer_groupgene1;
			prayerinfo.groupGene2   = candidate.prayer_groupgene2;
			prayerinfo.mutation1 = candidate.prayer_mutation1;
			prayerinfo.mutation2 = candidate.prayer_mutation2;
			prayerinfo.slot1        = candidate.prayer_slot1;
			prayerinfo.slot2        = candidate.prayer_slot2;
			prayerinfo.lifeSeed     = candidate.life_seed;
			prayerinfo.lifeSeedMax  = life_seed_max;
			// Any positive is_new marks the prayer as new.
			prayerinfo.newFlg       = candidate.is_new > 0;
			prayerinfo.evolutionLevel = evolution_level;

			// スキル情報(データベースから)
			prayerinfo.skillInfo = new SkillInfo();
			prayerinfo.skillInfo.name = master.skill_name;
			prayerinfo.skillInfo.description = master.skill_explanation;

			return prayerinfo;
		}

		/// <summary>
		/// 祈りの情報を作る
		/// </summary>
	  	/// <returns>生成した祈り情報</returns>
		public PrayerInfo MakePrayerInfo(StageInfo stageinfo, int fighter_info_serial, int master_prayer_id, WebAPIData.PrayerList param)
		{
			Prirerex.Log.Assert(isInitialized, "初期化されてない");

			PrayerInfo prayerinfo = new PrayerInfo();
			WebAPIData.MasterPrayerList master = GetMasterPrayerList(master_prayer_id);
			prayerinfo.userPrayersID     = param.user_prayers_id;
			// The serial ties this prayer to the fighter that holds it.
			prayerinfo.fighterInfoSerial = fighter_info_serial;
			prayerinfo.matterType        = (MatterType)master.prayer_groupgene1;
			// Level, tiredness, evolution and life seed limits come from the owned prayer record.
			// The evolution level feeds both IDs, so master 42 at evolution 2 gives 00042_2.
			prayerinfo.prayerID          = string.Format("{0:00000}_{1}", master.master_prayer_id, param.prayer_evolution_level);
			if (Game.DefSpecialPrayer.ByPrayerID(master.master_prayer_id) != null)
			{
				prayerinfo.hasVoice = Game.DefSpecialPrayer.ByPrayerID(master.master_prayer_id).hasVoice;
			}
			else
			{
				prayerinfo.hasVoice = true;
			}
			prayerinfo.name              = master.prayer_name;
			prayerinfo.raceType          = (RaceType)master.prayer_group;
			prayerinfo.rarity            = (PrayerRarity)master.prayer_rarity;
			prayerinfo.level             = param.prayer_level;
			prayerinfo.prayerResourceInfo = new PrayerResourceInfo();
			prayerinfo.prayerResourceInfo.prayerResourceID = string.Format("{0:00000}_{1}", master.master_prayer_id, param.prayer_evolution_level);
			prayerinfo.tirednessLevel    = param.prayer_tiredness_level;
			prayerinfo.groupGene1        = param.prayer_groupgene1;
			prayerinfo.groupGene2        = param.prayer_groupgene2;
			prayerinfo.mutation1    = param.prayer_mutation1;
			prayerinfo.mutation2    = param.prayer_mutation2;
			prayerinfo.slot1             = param.prayer_slot1;
			prayerinfo.slot2             = param.prayer_slot2;
			prayerinfo.lifeSeed          = param.life_seed;
			prayerinfo.lifeSeedMax       = param.life_seed_max;
			prayerinfo.evolutionLevel    = param.prayer_evolution_level;

			// スキル情報 (サーバから)
			prayerinfo.skillInfo = MakeSkillInfo(stageinfo, master.master_prayer_id, param);

			return prayerinfo;
		}

		/// <summary>
		/// スキル情報を作る
		/// </summary>
	  	/// <returns>生成したスキル情報</returns>
		public SkillInfo MakeSkillInfo(StageInfo stageinfo, int master_prayer_id, WebAPIData.PrayerList param)
		{
			// Text comes from the master row; every numeric skill effect is copied from the server
			// record as is.
			SkillInfo skillinfo = new SkillInfo();
			WebAPIData.MasterPrayerList master = GetMasterPrayerList(master_prayer_id);

			skillinfo.name = master.skill_name;
			skillinfo.description = master.skill_explanation;

			skillinfo.prayerAttack  = param.prayer_attack;
			skillinfo.prayerDefense = param.prayer_defense;
			skillinfo.skillLevel    = param.skill_level;

			skillinfo.attack   = param.skill_attack;
			skillinfo.defense  = param.skill_defense;
			skillinfo.run      = param.skill_run;
			skillinfo.jump     = param.skill_jump;
			skillinfo.crash    = param.skill_crash;
			skillinfo.swim     = param.skill_swim;
			skillinfo.climb    = param.skill_climb;
			skillinfo.critical = param.skill_critical;
			// The uru type reuses the MatterType element enum.
			skillinfo.uruType  = (MatterType)param.skill_uru_type;
			skillinfo.uruNum   = param.skill_uru_num;
			skillinfo.revivalHP  = param.skill_revival_hp;
			skillinfo.cureSeconds = param.skill_cure_seconds;
			skillinfo.cureHP      = param.skill_cure_hp;

			// StageInfoがある場合は効果が２倍かどうかを設定する
			if(null != stageinfo) {
				// twice is true when the prayer's group equals the stage's race type; with no
				// stage it keeps the new SkillInfo's default.
				skillinfo.twice     = (master.prayer_group == (int)stageinfo.raceType);
			}
			// Both thresholds must hold: skill level 3 with prayer level 100 gives true, but 3
			// with 99 gives false.
			skillinfo.allFighter  = ( param.skill_level >= 3 && param.prayer_level >= 100);

			return skillinfo;

		}

		/// <summary>
		/// 文字列のリストを作る
		/// </summary>
		public System.Collections.Generic.List<string> MakeStringListFromTextList(System.Collections.Generic.List<WebAPIData.TextList> textlist)
		{
			System.Collections.Generic.List<string> strlist = new System.Collections.Generic.List<string>();
			// Input order is kept and each entry contributes its text_data; an empty input gives
			// an empty list.
			textlist.ForEach((_text) => { strlist.Add(_text.text_data); });
			return strlist;
		}

		/// <summary>
		/// 限定クエスト報酬のリストを作成する
		/// </summary>
		/// <param name="master_event_id">報酬の情報IDを指定</param>
		/// <param name="event_reward_id">報酬ID</param>
		/// <param name="present_count">報酬数</param>
		public LimitedQuestRewardList MakeLimitedQuestRewardList(int master_event_id, int event_reward_id, int present_count)
		{
			LimitedQuestRewardList reward_list = new LimitedQuestRewardList();

			// eventリストから rewardを探しだす。
			WebAPIData.EventList event_list_data = null;
			// Linear search; the first event with a matching master_event_id wins.
			foreach(WebAPIData.EventList search_event_data in WebAPI._EventListData.event_list) {
				if(search_event_data.master_event_id == master_event_id) {
					event_list_data = search_event_data;
					break;
				}
			}
			Prirerex.Log.Assert(null != event_list_data, "master_event_id:{0} に対応するイベントがありません", master_event_id);


			// Every reward of the event is added in list order with its event_item_num, whatever
			// range is chosen below.
			for(int i = 0; i < event_list_data.event_reward_list.Count;i++) {
				WebAPIData.EventRewardList event_reward = event_list_data.event_reward_list[i];

				QuestPresentInfo present_info = this.MakeQuestPresentInfo(event_reward.item_type
																		  , event_reward.item_id
																		  , event_reward.item_level
																		  , event_reward.item_num);
				reward_list.Add(present_info, event_reward.event_item_num);
			}

			// 範囲を設定して必要なプレゼントをMoveNextで流せるようにする。
			if(present_count > 0) {
				for(int i = 0; i < event_list_data.event_reward_list.Count;i++) {
					if(event_reward_id == event_list_data.event_reward_list[i].event_reward_id) {
						// 報酬をどこまでとして表示するかを決める。
						reward_list.SetRange(i - (present_count-1), present_count);
						break;
					}
				}
			}
			else {
				// A zero or negative present_count selects an empty range.
				reward_list.SetRange(0, 0);

			}
			return reward_list;
		}

		/// <summary>
		/// 限定イベント報酬 LimitEventItemの獲得量が報酬として必要になる
		/// </summary>
		public System.Collections.Generic.List<PrayerInfo> MakeLimitedItemPowerPrayerList(System.Collections.Generic.List<WebAPIData.QuestPrayerList> prayers
																						  , System.Collections.Generic.List<FighterInfo> fighters)
		{
			System.Collections.Generic.List<PrayerInfo> list = new System.Collections.Generic.List<PrayerInfo>();

			foreach(WebAPIData.QuestPrayerList prayer in prayers) {
				// 出現しなかったprayerは無視する
				if(prayer.event_item_power <= 0) {
					continue;
				}

				// user_prayer_idから遺伝子情報を調べる
				PrayerInfo prayer_info = this.FindPrayerFromUserPrayersID(fighters, prayer.user_prayers_id);
				if(null == prayer_info) {
					continue;
				}

				// A copy is made so the fighter's own PrayerInfo is left unchanged.
				PrayerInfo target_info = new PrayerInfo(prayer_info);
				// Rescales so that 10 maps to 0 and each further 10 adds 1: 25 gives 1.5, and 5
				// gives -0.5.
				target_info.eventItemPower = (prayer.event_item_power - 10) / 10.0f;

				list.Add(target_info);
			}

			return list;
		}

		// user_prayers_idに該当するprayerを探す
		PrayerInfo FindPrayerFromUserPrayersID(System.Collections.Generic.List<FighterInfo> fighters, string user_prayers_id)
		{
			// Fighters and their prayers are scanned in list order and the first match is
			// returned; null if no fighter holds the ID.
			foreach(FighterInfo fighter in fighters) {
				foreach(PrayerInfo prayer in fighter.prayerInfoList) {
					if(prayer.userPrayersID == user_prayers_id) {
						return prayer;
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Builds the display item for an event's limited item from the matching entry in
		/// WebAPI._EventListData.
		/// </summary>
		public ItemInfo MakeLimitedEventItemItemInfo(int master_event_id)
		{
			// master_event_idからイベント情報を探す。
			WebAPIData.EventList event_item = null;
			foreach(WebAPIData.EventList event_list in WebAPI._EventListData.event_list) {
				if(event_list.master_event_id == master_event_id) {
					event_item = event_list;
					break;
				}
			}

			// An unknown event logs a warning and yields a blank ItemInfo, so callers still
			// receive an object.
			if(null == event_item) {
				Prirerex.Log.Warning("master_event_id:{0} に対応するアイテム情報を作成できない", master_event_id);
				return new ItemInfo();
			}

			// itemID is fixed at -1; name and icon URL come from the event entry.
			return new ItemInfo() {
				itemType = (int)ItemType.LIMITED_EVENT,
				itemID = -1,
				name = event_item.event_item_name,
				iconResourcePath = event_item.event_item_image_url,
			};
		}

		/// <summary>
		/// クエスト完了時に使用するタスク情報を作る(チュートリアルに使用)
		/// </summary>
		public void SetTutorialActionPartTask(ActionPartTask valrinex)
		{
			// Stage and party come from fixed tutorial keys in ActionData instead of server data.
			valrinex.stageInfo = actionData.MakeStageInfo("TUTORIAL_STAGE");
			valrinex.partyInfo = actionData.MakePartyInfo("TUTORIAL_PARTY");

			for (int i=0;i<valrinex.partyInfo.fighterInfoList.Count;i++) {
				string name = valrinex.partyInfo.fighterInfoList[i].name;
				// Only the part after the last slash is kept, so "a/b/Name" becomes "Name"; names
				// without a slash are unchanged.
				if (name.LastIndexOf('/')>=0) { name = name.Substring(name.LastIndexOf('/')+1); }
				valrinex.partyInfo.fighterInfoList[i].name = name;
			}


			// ActionPartTask passes this handler to Service.Ready as the game end report.
			valrinex.gameEndReport = this.TutorialGameEndReport;
			// The rate is set to 1.0 here, whereas ActionPartTask starts at 0.
			valrinex.prayerDropRate = 1.0f;

			//獲得候補が誰になるか決定する
			var init_prayer_list = new System.Collections.Generic.List<PrayerInfo>();
			// A single fixed table prayer is the only candidate.
			init_prayer_list.Add(actionData.MakePrayerInfo("QUEST_TUTORIAL_PRAYER1", -1));

			valrinex.prayerCandidateList = init_prayer_list;
		}


		/// <summary>
		/// ゲーム終了時に行う報酬情報などの作成
		/// </summary>
		private void TutorialGameEndReport(GameResult result, System.Action end)
		{
			// チュートリアルは骸の情報を 0 -> 今回で取得したものにセットする。
			UruSkullScore start_skul = new UruSkullScore();
			// Adding the run's score to an empty one makes the total equal to the run's score; a
			// run with 3 skulls gives a total of 3.
			UruSkullScore total_skull = UruSkullScore.ScoreSum(start_skul, result.stageScore.uruSkullScore);
			result.resultReward.SetStartUruSkullScore(start_skul);
			result.resultReward.SetTotalUruSkullScore(total_skull);

			// end is called only after both scores are set, so the caller proceeds with complete
			// reward data.
			end();
		}

		/// <summary>
		/// かけらの情報を作る
		/// </summary>
		private ItemInfo MakeMemoryPieceItemInfo(int memory_piece_type)
		{
			//各Patternのitem_idに対応する情報を探す
			ItemInfo info = actionData.MakeItemInfo((int)ItemType.MEMORY_PIECE, memory_piece_type);
			
			//gameDataで見つからない場合はserver側のデータから持ってくる
			if(null == info) {
				info = new ItemInfo();
				info.itemType = (int)ItemType.MEMORY_PIECE;
				info.itemID   = memory_piece_type;

				// servierのMemoryPieceの情報から探す
				WebAPIData.MasterMemoryPieceList master_memory_piece = GeneDB.MasterMemoryPiece.ByMemoryPieceType(memory_piece_type);
				if(null != master_memory_piece) {
					info.name            = master_memory_piece.memory_piece_name;
					info.iconResourcePath = master_memory_piece.memory_piece_image_url;
				}
				else {
					// With no data in either source, only type, ID and a placeholder icon path are
					// set, and name stays unset.
					info.iconResourcePath = "Unknown";
				}
			}
			return info;
		}

		/// <summary>
		/// 報酬情報を作る
		/// </summary>
		private QuestPresentInfo MakeQuestPresentInfo(int item_type, int item_id, int item_level, int item_num)
		{
			// item_levelは願いのevolution_level
			QuestPresentInfo present_info = new QuestPresentInfo();
			if(item_type == (int)ItemType.FIGHTER) {
				// For fighters item_level becomes the attribute part of the ID, and the empty name
				// means the special-case ID is never produced here; item 12 at level 3 gives 12_3.
				string fighterID  = this.MakeFighterID(item_id, item_level, string.Empty);
				FighterInfo fighterinfo = actionData.MakeFighterInfo(fighterID, FighterPlace.First);
				present_info.SetFighterInfo(fighterinfo, item_num);
			}
			else if(item_type == (int)ItemType.PRAYER) {
				WebAPIData.MasterPrayerList prayer = GetMasterPrayerList(item_id);

				PrayerInfo prayerinfo = new PrayerInfo();
				prayerinfo.name         = prayer.prayer_name;
				prayerinfo.level        = 1;
				prayerinfo.rarity       = (PrayerRarity)prayer.prayer_rarity;
				prayerinfo.raceType     = (RaceType)prayer.prayer_group;
				// For prayers item_level is the evolution level, used both in the info and in the
				// resource ID.
				prayerinfo.evolutionLevel = item_level;
				prayerinfo.prayerResourceInfo = new PrayerResourceInfo();
				prayerinfo.prayerResourceInfo.prayerResourceID = string.Format("{0:00000}_{1}", prayer.master_prayer_id, item_level);
				present_info.SetPrayerInfo(prayerinfo, item_num);
			}
			else if(item_type == (int)ItemType.MEMORY_PIECE) {
				// Memory pieces use the same two-source lookup as treasures.
				present_info.SetItemInfo(MakeMemoryPieceItemInfo(item_id), item_num);
			}
			else {
				present_info.SetItemInfo(actionData.MakeItemInfo(item_type, item_id), item_num);
			}
			return present_info;
		}

		private WebAPIData.MasterPrayerList GetMasterPrayerList(int master_prayer_id)
		{
			// Thin wrapper over GeneDB.MasterPrayer.ByPrayerID, used by every prayer builder in
			// this class.
			WebAPIData.MasterPrayerList prayer = GeneDB.MasterPrayer.ByPrayerID(master_prayer_id);
			return prayer;
		}

		/// <summary>
		/// 戦士IDを作る
		/// </summary>
		private string MakeFighterID(int master_warrior_id, int warrior_attribute, string name)
		{
			// One master ID and name pair maps to a dedicated ID; every other pair uses master ID
			// and attribute, so 12 and 3 give 12_3.
			if (master_warrior_id == 1 && name == "ユバ")
			{
				return "1_YUBA";
			}

			return string.Format("{0}_{1}", master_warrior_id, warrior_attribute);
		}

		/// <summary>
		/// アクションゲームのデータ
		/// </summary>
		private ActionData actionData;
	}//public class ActionPartDataMaker {
}
