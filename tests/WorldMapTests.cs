// The world map and the quest choice: WorldMapStage2.WebLoad (/quest/list, /event/list, /text/message) on the
// map scene's root into MasterQuestData, and the entry checks of QuestInfo.coQuestStart, each refusal shown in
// CommonMessageDialog.
// MapTest logs in as the program does (GameLogin), loads the home batch headless (_Debug.DebugWebAPI in web mode) and
// lets LogoTask in.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Game;
using UnityEngine;
using ValriNex;
using Xunit;
using static HomeTests;

public abstract class MapTest : GameTest
{
	protected MapTest()
	{
		Root.Initialize(typeof(LogoTask));
		PlayerLoop.Run(3);
		Assert.True(LoginTests.Login());
		// The assets from the local resources (no asset bundles are served).
		Prirerex.AssetResource.Initialize(null, null);
		bool done = false;
		_Debug.DebugWebAPI.SetWebMode(true);
		_Debug.DebugWebAPI.Login(() => done = true);
		Assert.True(RunUntil(() => done, 1800), "home batch");
		LetLogoIn();
	}

	public override void Dispose()
	{
		_Debug.DebugWebAPI.SetWebMode(false);
		base.Dispose();
	}

	/// <summary>Where the out-game dialogs show: the dialog camera's parent.</summary>
	protected static Prirerex.DialogParent Parent()
	{
		return ErrorMessageUI.Get().dialogParent;
	}

	/// <summary>This user's rows of a list on the server stand-in.</summary>
	protected static Newtonsoft.Json.Linq.JArray ServerRows(string name)
	{
		return (Newtonsoft.Json.Linq.JArray)server.FindUser(WebAPI.user_unique_name).lists[name];
	}
}

public class WorldMapTests : MapTest
{
	MasterQuestData.RowData started;

	[Fact]
	public void TheWorldMapTaskComesInThroughFadeTaskAsTheOtherTasksMoveToIt()
	{
		// As HomeTask, PartySetTask2, PrayerListTask2 and GravidaListTask2 move to it.
		Prirerex.TaskRootNode tree = Root.Get().taskRootNode;
		tree.FindChild<LogoTask>().GetSibling<FadeTask>().SetCurrentTo(tree.FindChild<WorldMapTask2>());
		Assert.True(RunUntil(() => Application.requestedLevels.Contains("worldmap2"), 120));
		Assert.IsType<WorldMapTask2>(tree.taskTransitionInfo.nextCurrent);
	}

	WorldMapStage2 stage;

	// WorldMapStage2.WebLoad on the map scene's root, with just the objects its build looks up; the map's parts are
	// inactive templates, which the build clones (and whose active copies it clears away).
	internal static WorldMapStage2 WebLoad()
	{
		string map = "UI Main/questmap/map2/";
		var children = new[] { "UI Effect/DialogParent:Prirerex.DialogParent", "UI Effect/ModalPanel", "UI Main/questinfo", "UI Main/questmap/pivot_x",
			"UI Main/questmap/pivot_z", map + "map2/bg", "UI Main/CameraUI:UnityEngine.Camera", "UI Main/questmap/Camera:UnityEngine.Camera", "UI Main/title/btn/btn_home:UIButton" }
			.Concat(new[] { "pyramid", "tree", "mountain", "item1", "item2", "item3", "item4", "itemLQ", "itemYubaQ" }.Select(name => map + name))
			.Concat(Enumerable.Range(1, 4).Select(i => "UI Main/title/Label" + i + ":UILabel"))
			.Concat(Enumerable.Range(1, 6).SelectMany(i => new[] { "selecter/btn" + i + ":UIButton", "selecter/name" + i + ":UISprite", "selecter/name" + i + "/Sprite:UISprite" }));
		WorldMapStage2 stage = SceneRoot<WorldMapStage2>("WorldMap", children.ToArray());
		Transform parts = stage.transform.Find("UI Main/questmap/map2");
		for (int i = 0; i < parts.childCount; i++)
			parts.GetChild(i).gameObject.SetActive(false);
		bool done = false;
		stage.WebLoad(() => done = true);
		Assert.True(RunUntil(() => done, 300), "WebLoad");
		return stage;
	}

	// QuestInfo.QuestStart as the go button calls it, on the map's dialog parent; the shown panel or null.
	string QuestStart(int questID)
	{
		this.stage.onQuestStart = q => this.started = q;
		var info = this.stage.transform.Find("UI Main/questinfo").GetComponent<WorldMapStage2.QuestInfo>();
		typeof(WorldMapStage2.QuestInfo).GetField("_quest", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(info, MasterQuestData.ByQuestID(questID));
		typeof(WorldMapStage2.QuestInfo).GetMethod("QuestStart", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(info, null);
		PlayerLoop.Run(5);
		foreach (CommonMessageDialog dialog in UnityEngine.Object.FindObjectsOfType<CommonMessageDialog>())
		{
			foreach (Transform panel in dialog.transform)
			{
				if (panel.name.StartsWith("common_") && panel.gameObject.activeSelf)
				{
					return panel.name;
				}
			}
			return "?";
		}
		return null;
	}

	[Fact]
	public void TheMapLoadsItsQuestsAndAPartyStartsAQuest()
	{
		this.stage = WebLoad();
		Assert.Equal("1-1", MasterQuestData.ByQuestID(1).quest_number);
		// The event quest carries its event and cost; an event from 100000 on is split off as the Yuba quests.
		Assert.Equal(1000, MasterQuestData.ByQuestID(2).entry_cost_num);
		Assert.Equal(1, Assert.Single(WebAPI._EventListData.event_list).master_event_id);
		Assert.True(MasterQuestData.checkYubaQuest(MasterQuestData.ByQuestID(3)));
		// A tap on a quest's marker zooms the map in over frames, all the way to the zoomed-in place and angle.
		GameObject marker = new GameObject("marker");
		marker.transform.localPosition = new Vector3(100f, 0f, 0f);
		bool zoomed = false;
		typeof(WorldMapStage2).GetMethod("OnZoom", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(this.stage, new object[] { marker, true, (System.Action)(() => zoomed = true), false });
		Assert.True(RunUntil(() => zoomed, 120), "zoom");
		Assert.Equal(-270f, this.stage.transform.Find("UI Main/questmap/pivot_x").localPosition.z, 1);
		Assert.Equal(90f, this.stage.transform.Find("UI Main/questmap/pivot_z").localEulerAngles.z, 1);
		Assert.Null(QuestStart(1));
		Assert.Same(MasterQuestData.ByQuestID(1), this.started);
		Assert.Contains("\"quest_id\":1", GameData.param["worldmap_return"]);
	}

	// Each check of coQuestStart refuses with its own panel, and the quest does not start; a collection exactly full
	// may still go. (A tired prayer only warns: the test after this one.)
	[Theory]
	[InlineData("gold", "common_dokurogshortage")]
	[InlineData("prayers", "common_prayerover")]
	[InlineData("prayers at the limit", null)]
	[InlineData("pregnancy", "common_pregnancy")]
	[InlineData("hp", "common_text")]
	public void TheEntryChecksRefuseTheQuest(string check, string panel)
	{
		this.stage = WebLoad();
		int quest = 1;
		UserData user = UserData.userData;
		GameData.PrayerParam prayer = GameData.GetPrayerParam(user.partySlot[0].partyTeam[0].prayer[0]);
		switch (check)
		{
		case "gold": quest = 2; break;	// the event quest costs more gold than the user has
		case "prayers": user.data.user_prayer_max = user.prayerList.Count - 1 - user.data.user_prayer_charge_add; break;
		case "prayers at the limit": user.data.user_prayer_max = user.prayerList.Count - user.data.user_prayer_charge_add; break;
		case "pregnancy": prayer.param.status = 2; break;
		case "hp": GameData.GetWarriorParam(user.partySlot[0].partyTeam[0].warrior).param.warrior_hp_max_term = GameData.DateToString(GameData.GetNow().AddDays(1)); break;
		}
		Assert.Equal(panel, QuestStart(quest));
		Assert.Equal(panel == null, this.started != null);
	}

	[Fact]
	public void ATiredPrayerOnlyWarnsItsOKStartsTheQuest()
	{
		this.stage = WebLoad();
		UserData user = UserData.userData;
		GameData.GetPrayerParam(user.partySlot[0].partyTeam[0].prayer[0]).param.prayer_tiredness_level = 5;
		Assert.Equal("common_prayertired", QuestStart(1));
		Assert.Null(this.started);
		CommonMessageDialog dialog = UnityEngine.Object.FindObjectsOfType<CommonMessageDialog>()[0];
		EventDelegate.Execute(Prirerex.Util.FindAndGetComponent<UIButton>(dialog.gameObject, "common_prayertired/btn_quest").onClick);
		Assert.True(RunUntil(() => this.started != null, 30));
		Assert.Equal(1, this.started.quest_id);
	}

	// Offered the cure instead, the dialog pays gold; the server cures the worn-out prayer (status 4), the client takes
	// its answer and the quest then starts.
	[Fact]
	public void ATiredPrayerCuredForGoldLetsTheQuestStart()
	{
		this.stage = WebLoad();
		// The map scene's effect layer, where the cure dialogs show.
		new GameObject("UIEffectObject").transform.parent = this.stage.transform.Find("UI Effect");
		string id = UserData.userData.partySlot[0].partyTeam[0].prayer[0];
		GameServerStandIn.ServerUser account = server.FindUser(WebAPI.user_unique_name);
		var row = account.lists["prayer_list"].First(r => (string)r["user_prayers_id"] == id);
		GameData.PrayerParam prayer = GameData.GetPrayerParam(id);
		prayer.param.status = 4; prayer.param.prayer_tiredness_level = 5;
		row["status"] = 4; row["prayer_tiredness_level"] = 5;
		Assert.Equal("common_prayertired", QuestStart(1));
		// The info's party list, which the cure redraws (no party rows: the rows are views of the scene).
		GameObject list = new GameObject("partylist");
		list.transform.parent = UnityEngine.Object.FindObjectsOfType<WorldMapStage2.QuestInfo>()[0].transform;
		list.AddComponent<UIScrollView>(); list.AddComponent<UIPanel>();
		new GameObject("grid").AddComponent<UIGrid>().transform.parent = list.transform;
		list.AddComponent<Prirerex.GridScrollView>();
		UserData.userData.data.user_party_max = UserData.userData.data.user_party_charge_add = 0;
		System.Action<Component, string> click = (c, path) => EventDelegate.Execute(Prirerex.Util.FindAndGetComponent<UIButton>(c.gameObject, path).onClick);
		click(UnityEngine.Object.FindObjectsOfType<CommonMessageDialog>()[0], "common_prayertired/btn_recovery");
		PlayerLoop.Run(5);
		click(UnityEngine.Object.FindObjectsOfType<PrayerItemUseDialog>()[0], "recover_common/btn_use");
		Assert.True(RunUntil(() => prayer.param.prayer_tiredness_level == 0, 300), "cured");
		Assert.Equal(1, WebAPI._ExecutePrayerCureGroupData.count);
		Assert.Equal(1, (int)row["status"]);
		Assert.Equal(90, (int)account.info["user_dokuro_gold"]);
		Assert.Equal(90, UserData.userData.data.user_dokuro_gold);
		CommonMessageDialog result = UnityEngine.Object.FindObjectsOfType<CommonMessageDialog>().Last();
		click(result, "common_prayerrecover/btn_ok");
		PlayerLoop.Run(30);
		Assert.Null(QuestStart(1));
		Assert.Equal(1, this.started.quest_id);
	}

	// OnQuestStart sends the selected party to /quest/start: the battle gets that party's warriors in slot order, each
	// with the prayer it carries. The end report's totals, less this quest's score, give the score the user had.
	[Fact]
	public void AQuestFromTheMapFightsWithTheChosenPartyAndReportsItsScore()
	{
		this.stage = WebLoad();
		Prirerex.TaskRootNode tree = Root.Get().taskRootNode;
		ActionPartTask part = tree.FindChild<ActionPartTask>();
		typeof(WorldMapTask2).GetMethod("OnQuestStart", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tree.FindChild<WorldMapTask2>(), new object[] { MasterQuestData.ByQuestID(1) });
		Assert.True(RunUntil(() => part.gameEndReport != null, 600), "quest start");
		WebAPIData.PartyList party = UserData.userData.partyList[UserData.userData.selectSlot];
		var names = new[] { party.warrior1_serial_id, party.warrior2_serial_id, party.warrior3_serial_id }.Select(id => GameData.GetWarriorParam(id).param.warrior_name);
		List<FighterInfo> fighters = part.partyInfo.fighterInfoList;
		Assert.Equal(names, fighters.Select(f => f.name));
		Assert.Equal(3, fighters.Select(f => f.name).Distinct().Count());
		// Each warrior fights as its own fighter of the action tables, none as the dummy.
		Assert.DoesNotContain("DUMMY_FIGHTER", fighters.Select(f => f.fighterID));
		Assert.All(fighters, f => Assert.Single(f.prayerInfoList));

		// The battle's core, retreating with one uru caught.
		var account = server.FindUser(WebAPI.user_unique_name).info;
		int uru = (int)account["user_uru1"], skulls = (int)account["user_dokuro"];
		Logic.Initialize();
		Logic.Ready(part.stageInfo, part.partyInfo, 1, 1.0f, new UruSkullScore(), null, null);
		Logic.Start();
		Assert.True(Logic.request.CatchUru(Logic.status.fighters.fighterInfoList[0], Logic.request.AddUru(MatterType.Sky)));
		Logic.request.ReserveRetreat();
		Assert.True(RunUntil(() => Logic.status.gameResult != null, 400), "quest result");
		GameResult result = Logic.status.gameResult;
		bool ended = false;
		part.gameEndReport(result, () => ended = true);
		Assert.True(RunUntil(() => ended, 300), "quest end");
		Logic.Clear();
		// Meanwhile LoadingTask has brought ActionPartTask in as far as the stage scene, whose root is not written.
		Game.AssetResourceSceneLoader.GetCurrent().Clear();
		Assert.Equal(uru, result.resultReward.startUruSkullScore.GetUruScore(MatterType.Sky));
		Assert.Equal(skulls, result.resultReward.startUruSkullScore.skullScore);
		Assert.Equal(uru + 1, result.resultReward.totalUruSkullScore.GetUruScore(MatterType.Sky));
	}
}
