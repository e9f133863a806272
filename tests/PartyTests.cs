// Job 12, party and presets: PartySetStage2's load into UserData's slots, the slots saved back (UserData.SaveSlot),
// presets saved, listed and selected (PresetSaveDialog, PresetLoadDialog); the departure check and repair of UserData.
using System.Linq;
using Game;
using UnityEngine;
using Xunit;
using static HomeTests;

public class PartyTests : ListsTest
{
	[Fact]
	public void SlotsSaveAndPresetsSelect()
	{
		UserData user = LoadLists();
		Assert.Equal(new[] { "w1", "w2", "w3" }, user.partySlot[0].partyTeam.Select(t => t.warrior));
		Assert.Equal("p1", user.partySlot[0].partyTeam[0].prayer[0]);

		user.partySlot[0].partyTeam[0].warrior = "w3";
		user.partySlot[0].partyTeam[2].warrior = string.Empty;
		bool saved = false;
		user.SaveSlot(() => saved = true);
		Assert.True(RunUntil(() => saved));
		user.InitSaveData();
		Assert.Equal(new[] { "w3", "w2", "" }, user.partySlot[0].partyTeam.Select(t => t.warrior));

		// PresetSaveDialog, then PresetLoadDialog: the preset becomes the party.
		Call(api => api.PartyPreset(1, "w1", "p1", "", "", "", "", "", "", "", "", "", "", "", "", ""));
		Call(api => api.PartyPrelist(0, 1000));
		Assert.Equal("w1", WebAPI._PartyPrelistData.preset_list.Single(p => p.preset_id == 1).warrior1_serial_id);
		Call(api => { api.PartySelect(1); api.PartyList(0, 1000); });
		user.InitSaveData();
		Assert.Equal(new[] { "w1", "", "" }, user.partySlot[0].partyTeam.Select(t => t.warrior));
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
		UserData user = LoadLists();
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
		UserData user = LoadLists();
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
		UserData user = LoadLists();
		user.data.user_party_charge_add = 1;
		PlayerPrefs.SetInt("select_slot", 1);
		user.InitSaveData();
		Assert.Equal(2, user.partySlot.Count);
		Assert.Equal(1, user.selectSlot);
		Assert.All(user.partySlot[1].partyTeam, t => Assert.Equal(string.Empty, t.warrior));
	}
}
