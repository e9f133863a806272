// The action tables: ActionTableUtil.Initialize loads the sound tables and the Def* tables of
// "/Archive/Table/ActionPart/" (resources/Table/ActionPart/ through the resource setting PrirerexAsset/LoadSetting),
// and ActionData builds a stage, a party, its fighters and prayers, and an item from them.
using System.Collections.Generic;
using Prirerex;
using ValriNex;
using Xunit;

public class ActionTableTests : GameTest
{
	public ActionTableTests()
	{
		// Without a setting AssetResource reads PrirerexAsset/LoadSetting, which maps "/Archive/" to Resources.
		ActionTableUtil.Clear();
		AssetResource.Clear();
		bool ready = false;
		AssetResource.Initialize(null, _ok => { ready = _ok; });
		Assert.True(ready);
		Assert.Equal(MappingType.Resources, AssetResource.setting.mappingType);
	}

	static void LoadTables()
	{
		bool end = false;
		ActionTableUtil.Initialize(() => { end = true; });
		Assert.True(RunUntil(() => end, 30));
	}

	[Fact]
	public void InitializeLoadsTheTablesAndActionDataBuildsAStageAndAParty()
	{
		LoadTables();
		Assert.True(ActionTableUtil.isInitialized);
		Assert.True(Game.DefSoundTableUtil.isInitialized);
		ActionData data = new ActionData();

		StageInfo stage = data.MakeStageInfo("STAGE1");
		Assert.Equal(QuestType.Normal, stage.questType);
		Assert.Equal(RaceType.Grass, stage.raceType);
		Assert.Equal("SPAWN1", stage.enemySpawnTableID);
		Assert.Empty(stage.bossInfoList);
		Assert.Equal(string.Empty, stage.marshID);

		PartyInfo party = data.MakePartyInfo("PARTY1");
		Assert.Equal(2, party.fighterInfoList.Count);
		FighterInfo sword = party.fighterInfoList[0];
		Assert.Equal(FighterType.Sword, sword.fighterType);
		Assert.Equal(AttackType.Sword, sword.actionParamInfo.attackType);
		Assert.Equal(new[] { "PRAYER1", "PRAYER2" }, sword.prayerInfoList.ConvertAll(_p => _p.prayerID));
		Assert.Equal("Skill 1", sword.prayerInfoList[0].skillInfo.name);
		Assert.Equal(sword.serial, sword.prayerInfoList[0].fighterInfoSerial);
		// Without a fighter_param row the stats come from the initial-param table by type: run 50 of 0..100 -> speed 2..6.
		Assert.Equal(4f, sword.actionParamInfo.maxSpeed);
		// With one (PARAM_2_1: attack 15, run 60), that row decides, over the row's own attack 25.
		FighterInfo hatchet = party.fighterInfoList[1];
		Assert.Equal(FighterPlace.Second, hatchet.place);
		Assert.Equal(15, hatchet.attack);
		Assert.Equal(4.4f, hatchet.actionParamInfo.maxSpeed, 3);

		ItemInfo item = data.MakeItemInfo((int)ItemType.MEMORY_PIECE, 1);
		Assert.Equal("Memory Piece 1", item.name);
	}

	[Fact]
	public void ActionPartDataMakerBuildsTheQuestFromTheServersRows()
	{
		HomeTests.Call(api => api.DebugUserCreate("tables", 1, 2));
		HomeTests.Call(api => { api.WarriorList(); api.PrayerList(); api.MasterPrayer(); api.MasterMemoryPiece(); });
		GeneDB.MasterPrayer.Initialize(WebAPI._MasterPrayerData.master_prayer_list);

		ActionPartDataMaker maker = new ActionPartDataMaker();
		bool end = false;
		maker.Initialize(() => end = true);
		Assert.True(RunUntil(() => end, 30));
		StageInfo stage = maker.MakeStageInfo(1);
		Assert.Equal("1", stage.stageID);

		// Warrior 1 named Yuba has its own row, others are "id_attribute".
		List<FighterInfo> fighters = WebAPI._WarriorListData.warrior_list.ConvertAll(_w => maker.MakeFighterInfo(FighterPlace.First, _w));
		Assert.Equal(new[] { "1_YUBA", "2_1", "3_1" }, fighters.ConvertAll(_f => _f.fighterID));
		WebAPIData.WarriorList warrior = WebAPI._WarriorListData.warrior_list[2];
		Assert.Equal(warrior.warrior_name, fighters[2].name);
		Assert.Equal(warrior.warrior_hp_max, fighters[2].maxShield);
		Assert.Empty(fighters[0].prayerInfoList);

		WebAPIData.PrayerList row = WebAPI._PrayerListData.prayer_list[0];
		PrayerInfo prayer = maker.MakePrayerInfo(stage, fighters[0].serial, row.master_prayer_id, row);
		Assert.Equal("00001_0", prayer.prayerID);
		Assert.Equal(row.user_prayers_id, prayer.userPrayersID);
		// Prayer group 1 is the stage's race (Grass), so the skill counts twice.
		Assert.True(prayer.skillInfo.twice);

		// A memory piece comes from the item table first, else from the server's master, else it is "Unknown".
		Assert.Equal("Memory Piece 1", Treasure(maker, 6, 1).itemInfo.name);
		Assert.Equal(WebAPI._MasterMemoryPieceData.master_memory_piece_list[1].memory_piece_name, Treasure(maker, 6, 2).itemInfo.name);
		Assert.Equal("Unknown", Treasure(maker, 6, 9).itemInfo.iconResourcePath);
		Assert.Equal("00001_0", Treasure(maker, 2, 1).prayerInfo.prayerResourceInfo.prayerResourceID);
	}

	static TreasureInfo Treasure(ActionPartDataMaker maker, int type, int id)
	{
		return maker.MakeTreasureInfo(new WebAPIData.TreasureList { item_type = type, item_id = id, item_num = 1 });
	}

	[Fact]
	public void UnknownIdsFallBackAsEachMakerSays()
	{
		LoadTables();
		ActionData data = new ActionData();

		FighterInfo fighter = data.MakeFighterInfo("NO_SUCH_FIGHTER", FighterPlace.Third);
		Assert.Equal("DUMMY_FIGHTER", fighter.fighterID);
		Assert.Equal(FighterPlace.Third, fighter.place);
		PrayerInfo prayer = data.MakePrayerInfo("NO_SUCH_PRAYER", 7);
		Assert.Equal("DUMMY_PRAYER", prayer.prayerID);
		Assert.Equal(7, prayer.fighterInfoSerial);
		// A prayer without a skill, or with an unknown one, gets a blank skill, never null.
		Assert.Equal(string.Empty, prayer.skillInfo.name);
		Assert.Equal(string.Empty, data.MakeSkillInfo("NO_SUCH_SKILL").name);
		Assert.Null(data.MakeItemInfo((int)ItemType.MEMORY_PIECE, 99));
		Assert.False(data.IsPrayerDropEnemy("ENEMY1"));
	}

	[Fact]
	public void DefCSVUtilMapsCellsByTheTableRules()
	{
		string csv = "\uFEFFstageID, name ,limitTime,questType,raceType,isTutorial,isYubaInput,marshID,defaultMatterType\r\n"
			+ "S1,\"A, \"\"B\"\"\",NULL,normal,forest,2,NULL,NULL,\r\n"
			+ "\r\n"
			+ "S2,x,7,Boss,6,0,1,M1,water\r\n";
		List<DefStage.Row> rows = DefCSVUtil.ToObject<DefStage.Row>(csv, "test");
		Assert.Equal(new[] { "S1", "S2" }, rows.ConvertAll(_r => _r.stageID));
		DefStage.Row s1 = rows[0];
		Assert.Equal("A, \"B\"", s1.name);
		Assert.Equal(0, s1.limitTime);
		Assert.Equal(QuestType.Normal, s1.questType);
		Assert.Equal(RaceType.Forest, s1.raceType);
		// Any nonzero integer is true; empty and NULL cells are 0, false and empty.
		Assert.True(s1.isTutorial);
		Assert.False(s1.isYubaInput);
		Assert.Equal(string.Empty, s1.marshID);
		Assert.Equal(MatterType.None, s1.defaultMatterType);
		DefStage.Row s2 = rows[1];
		Assert.Equal(new object[] { 7, QuestType.Boss, RaceType.Cave, true, "M1", MatterType.Water },
			new object[] { s2.limitTime, s2.questType, s2.raceType, s2.isYubaInput, s2.marshID, s2.defaultMatterType });
	}

	[Theory]
	[InlineData("Normal,Meadow")]
	[InlineData("Normal,")]
	public void ABadEnumCellFailsTheWholeTable(string cells)
	{
		string csv = "stageID,questType,raceType\nOK,Normal,Grass\nBAD," + cells + "\n";
		Assert.Empty(DefCSVUtil.ToObject<DefStage.Row>(csv, "test"));
	}

	// A caller that asks while the tables load waits for that load: each caller's callback runs once, at its end.
	[Fact]
	public void ACallDuringTheLoadWaitsForItAndEveryCallbackRunsOnce()
	{
		int first = 0, second = 0;
		ActionTableUtil.Initialize(() => first++);
		ActionTableUtil.Initialize(() => second++);
		Assert.True(RunUntil(() => first == 1 && second == 1, 60));
		UnityEngine.PlayerLoop.Run(5);
		Assert.Equal(new[] { 1, 1 }, new[] { first, second });
	}
}
