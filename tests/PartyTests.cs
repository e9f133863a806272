// Party and presets: PartySetStage2.WebLoad on its scene's root, into UserData's slots and the warrior cards;
// the slots saved back (UserData.SaveSlot); presets saved, listed and selected; the departure check and repair of UserData.
using System.Linq;
using System.Reflection;
using Game;
using UnityEngine;
using Xunit;

public class PartyTests : MapTest
{
	// The party set scene's root with what PartySetStage2.WebLoad looks up: the title's buttons and three warrior cards.
	static PartySetStage2 Stage()
	{
		string[] card = { "bg:UISprite", "num:UISprite", "icon_warrior/charface:UITexture", "name:UILabel", "HP:UISlider", "HP/name:UILabel",
			"lv:UILabel", "atk:UILabel", "def:UILabel", "HPrecorver/def:UILabel" };
		string[] slot = { "cap0{0}:UISprite", "slotlock0{0}", "prayer_base0{0}/icon_prayer" };
		var parts = card.Concat(Enumerable.Range(1, 4).SelectMany(i => slot.Select(s => "prayerslot/" + string.Format(s, i))));
		return SceneRoot<PartySetStage2>("PartySet", Enumerable.Range(1, 3).SelectMany(i => parts.Select(s => $"UI Main/party/warrior_base0{i}/warrior/{s}"))
			.Concat(new[] { "UI Main/title/btn/btn_home:UIButton", "UI Main/title/btn/btn_return:UIButton" }).ToArray());
	}

	// The names the stage's three cards show, "" for a hidden card.
	static string[] Shown(PartySetStage2 stage)
	{
		bool loaded = false;
		stage.WebLoad(() => loaded = true);
		Assert.True(RunUntil(() => loaded));
		return Enumerable.Range(1, 3).Select(i => stage.transform.Find($"UI Main/party/warrior_base0{i}/warrior")).Select(card =>
			card.gameObject.activeSelf ? card.Find("name").GetComponent<UILabel>().text : "").ToArray();
	}

	// A preset dialog's own save or load of preset 1, on just the dialog's component and its list of the presets.
	static void Preset<T>(string method, System.Collections.Generic.List<WebAPIData.PartyList> presets) where T : Component
	{
		T dialog = new GameObject(typeof(T).Name).AddComponent<T>();
		typeof(T).GetField("party_list", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(dialog, presets);
		bool done = false;
		typeof(T).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dialog, new object[] { 1, (System.Action)(() => done = true) });
		Assert.True(RunUntil(() => done));
	}

	[Fact]
	public void PartySetShowsTheSavedSlotAndTheSelectedPreset()
	{
		UserData user = UserData.userData;
		PartySetStage2 stage = Stage();
		string[] names = GameData.MakeWarriorParamList().Select(w => w.param.warrior_name).ToArray();
		Assert.Equal(names, Shown(stage));
		Assert.Equal("p1", user.partySlot[0].partyTeam[0].prayer[0]);

		// The slots saved (UserData.SaveSlot) are the party that the screen loads next.
		user.partySlot[0].partyTeam[0].warrior = "w3";
		user.partySlot[0].partyTeam[2].warrior = string.Empty;
		bool saved = false;
		user.SaveSlot(() => saved = true);
		Assert.True(RunUntil(() => saved));
		Assert.Equal(new[] { names[2], names[1], "" }, Shown(stage));

		// Presets, through PresetSaveDialog's and PresetLoadDialog's own save and load (their view, UI/Dialog/PresetLoadDialog,
		// is not shipped, as nothing in the program opens them): the party saved as preset 1 is the one the screen loads.
		var presets = Enumerable.Range(0, 3).Select(i => new WebAPIData.PartyList()).ToList();
		stage.getPartyList().warrior1_serial_id = "w1";
		Preset<PresetSaveDialog>("SavePreset", presets);
		Preset<PresetLoadDialog>("LoadPreset", presets);
		Assert.Equal(new[] { names[0], names[1], "" }, Shown(stage));
		Assert.Equal(new[] { "w1", "w2", "" }, user.partySlot[0].partyTeam.Select(t => t.warrior));
		Assert.DoesNotContain("[Exception]", errors.ToString());
	}

	[Theory]
	[InlineData("w1", "w2", "w3", 1, 1, true)]
	[InlineData("w1", "", "0", 1, 1, true)]
	[InlineData("", "0", "", 1, 1, false)]
	[InlineData("w1", "w2", "w3", 2, 1, false)]
	[InlineData("w1", "w2", "w3", 1, 2, false)]
	[InlineData("w1", "w9", "", 1, 1, false)]
	public void TeamSetNeedsAMemberAndNoneDeadOrMissing(string w1, string w2, string w3, int w1Status, int p1Status, bool ready)
	{
		UserData user = UserData.userData;
		var teams = user.partySlot[user.selectSlot].partyTeam;
		teams[0].warrior = w1;
		teams[1].warrior = w2;
		teams[2].warrior = w3;
		GameData.GetWarriorParam("w1").param.status = w1Status;
		GameData.GetPrayerParam("p1").param.status = p1Status;
		Assert.Equal(ready, user.CheckTeamSet());
	}

	[Fact]
	public void RepairClearsSacrificedWarriorsAndLostPrayers()
	{
		UserData user = UserData.userData;
		Assert.False(user.RepairTeamSet());

		user.warriorList.Single(w => w.user_warriors_id == "w2").status = 3;
		user.prayerList.RemoveAll(p => p.user_prayers_id == "p2" || p.user_prayers_id == "p3");
		Assert.True(user.RepairTeamSet());
		Assert.DoesNotContain(user.warriorList, w => w.user_warriors_id == "w2");
		var teams = user.partySlot[0].partyTeam;
		Assert.Equal(new[] { "w1", "0", "w3" }, teams.Select(t => t.warrior));
		Assert.Equal(new[] { "p1", "0", "0" }, teams.Select(t => t.prayer[0]));
	}

	[Fact]
	public void SaveDataHasASlotPerPartyAndRestoresTheSelectedOne()
	{
		UserData user = UserData.userData;
		user.data.user_party_charge_add = 1;
		PlayerPrefs.SetInt("select_slot", 1);
		user.InitSaveData();
		Assert.Equal(2, user.partySlot.Count);
		Assert.Equal(1, user.selectSlot);
		Assert.All(user.partySlot[1].partyTeam, t => Assert.Equal(string.Empty, t.warrior));
	}
}
