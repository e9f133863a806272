// Job 10, warriors: the list, one warrior's info, heal and sacrifice, as WarriorListStage3 and WarriorDetailSet call
// them; the sort and filter dialog (SortFilter) over the list. ListsTest logs in the way the program does (GameLogin)
// and loads the master data, for the tests of jobs 10 to 13.
using System.Linq;
using Game;
using UnityEngine;
using Xunit;
using static HomeTests;

public abstract class ListsTest : GameTest
{
	protected ListsTest()
	{
		HomeTests.Login();
	}

	/// <summary>The lists the home screen loads (HomeStage.WebLoad) into UserData and GameData.</summary>
	internal static UserData LoadLists()
	{
		Call(api => { api.UserInfo(); api.WarriorList(1, 0, 1000); api.PrayerList(0, 0, 1000); api.PartyList(0, 1000); });
		UserData user = UserData.userData;
		user.SetUserData(WebAPI._UserInfoData);
		user.warriorList = WebAPI._WarriorListData.warrior_list;
		user.prayerList = WebAPI._PrayerListData.prayer_list;
		user.partyList = WebAPI._PartyListData.party_list;
		GameData.MakeWarriorParamList();
		GameData.MakePrayerParamList();
		user.InitSaveData();
		return user;
	}

	/// <summary>This user's rows of a list on the server stand-in.</summary>
	internal static Newtonsoft.Json.Linq.JArray ServerRows(string name)
	{
		return (Newtonsoft.Json.Linq.JArray)server.FindUser(WebAPI.user_unique_name).lists[name];
	}

	/// <summary>Clicks a button of the sort and filter dialog.</summary>
	protected static void Click(SortFilter sf, string path)
	{
		Prirerex.Util.Find(sf.gameObject, path).SendMessage("OnClick");
	}
}

public class WarriorTests : ListsTest
{
	[Fact]
	public void ListInfoHealAndSacrifice()
	{
		// WarriorListStage3.WebLoad and InitWarriorList.
		UserData user = LoadLists();
		Call(api => api.WarriorList(1, 0, 1000));
		user.warriorList = WebAPI._WarriorListData.warrior_list;
		var list = GameData.MakeWarriorParamList();
		Assert.Equal(new[] { "w1", "w2", "w3" }, list.Select(w => w.param.user_warriors_id));

		// WarriorDetailSet: the info of one warrior updates its param in place.
		ServerRows("warrior_list")[1]["warrior_hp_now"] = 40;
		Call(api => api.WarriorInfo("w2"));
		GameData.WarriorParam w2 = GameData.UpdateWarriorParam("w2", WebAPI._WarriorInfoData);
		Assert.Same(list[1], w2);
		Assert.Equal(40, w2.param.warrior_hp_now);

		// HPRecoverDialog: heal, user info and the warrior's info in one batch.
		Call(api => { api.ExecuteWarriorHeal("w2", 2); api.UserInfo(); api.WarriorInfo("w2"); });
		Assert.Equal(100, WebAPI._WarriorInfoData.warrior_hp_now);

		// WarriorDetailSet.OnSacrifice: the warrior leaves the list and its party seat is freed.
		Call(api => { api.ExecuteWarriorSacrifice("w2"); api.UserInfo(); api.WarriorInfo("w2"); api.WarriorList(1, 0, 1000); api.PartyList(0, 1000); });
		Assert.Equal(3, GameData.GetWarriorParamFromInfo("w2", WebAPI._WarriorInfoData).param.status);
		user.warriorList = WebAPI._WarriorListData.warrior_list;
		user.partyList = WebAPI._PartyListData.party_list;
		user.InitSaveData();
		Assert.Equal(new[] { "w1", "w3" }, GameData.MakeWarriorParamList().Select(w => w.param.user_warriors_id));
		Assert.True(user.RepairTeamSet());
		Assert.Equal("0", user.partySlot[0].partyTeam[1].warrior);
	}

	[Fact]
	public void SortFilterDialogSortsFiltersAndCancels()
	{
		// WarriorListStage3.InitFilterSort: the dialog over the list, opened at the sort kept in PlayerPrefs.
		LoadLists();
		var list = GameData.MakeWarriorParamList();
		list[1].param.warrior_attack = 30;
		list[2].param.warrior_attack = 20;
		SortFilter sf = SortFilter.create();
		sf.w_sort_list = list;
		sf.Init();
		sf.InitFilter(false);
		sf.InitSort(false);
		sf.SetSort(true, 1);
		sf.OnWarriorFilter(-1);
		Assert.Equal("w3 w2 w1", Order(list));

		// Attack, ascending, decided: the signed value the screen keeps is +4.
		sf.OpenWarriorSort();
		Click(sf, "sort/warrior/radiobtn_atk");
		Click(sf, "sort/radiobtn_up");
		Click(sf, "btn_decide");
		Assert.Equal("w1 w3 w2", Order(list));
		Assert.Equal(4, sf.GetSort());

		// Defence, descending, cancelled: the sort stays.
		sf.OpenWarriorSort();
		Click(sf, "sort/warrior/radiobtn_def");
		Click(sf, "sort/radiobtn_down");
		Click(sf, "btn_yameru");
		Assert.Equal(4, sf.GetSort());

		// The long-sword kind (warrior type 2) filtered out goes last.
		sf.OpenWarriorFilter();
		Click(sf, "filter/warrior/checkbox_lsword");
		Click(sf, "btn_decide");
		Assert.Equal("w1 w3 w2", Order(list));
		Assert.Equal((1 << 11) - 1 - (1 << 1), sf.filter_type);
		sf.OnWarriorSort(-4);
		Assert.Equal("w3 w1 w2", Order(list));
	}

	static string Order(System.Collections.Generic.List<GameData.WarriorParam> list)
	{
		return string.Join(" ", list.Select(w => w.param.user_warriors_id));
	}
}
