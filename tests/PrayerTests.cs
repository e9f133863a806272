// Job 11, prayers: the list and one prayer's info (PrayerMenuDialog), the prayer actions as its dialogs send them with
// the info that follows, release (PrayerSacrificeDialog) and room bought for more prayers (PrayerListDialog).
using System.Linq;
using Game;
using Xunit;
using static HomeTests;

public class PrayerTests : ListsTest
{
	[Fact]
	public void InfoAndActionsChangeThePrayer()
	{
		LoadLists();
		GameData.PrayerParam p1 = GameData.GetPrayerParam("p1");

		Call(api => { api.ExecutePrayerEvolution("p1"); api.PrayerInfo("p1"); });
		Assert.Same(p1, GameData.UpdatePrayerPamam("p1", WebAPI._PrayerInfoData));
		Assert.Equal(1, p1.param.prayer_evolution_level);

		Call(api => { api.ExecutePrayerLevelmaxup("p1"); api.PrayerInfo("p1"); api.UserInfo(); });
		GameData.UpdatePrayerPamam("p1", WebAPI._PrayerInfoData);
		Assert.Equal(25, p1.param.prayer_level_max);

		Call(api => api.ExecutePrayerLevelup("p1", 3));
		Assert.Equal(4, WebAPI._ExecutePrayerLevelupData.prayer_level);

		Call(api => { api.ExecutePrayerLock("p1", 1); api.ExecutePrayerFavorite("p1"); api.ExecutePrayerCuretiredness("p1", 2); api.PrayerInfo("p1"); });
		Assert.Equal(1, WebAPI._ExecutePrayerLockData.is_lock);
		GameData.UpdatePrayerPamam("p1", WebAPI._PrayerInfoData);
		Assert.Equal(new[] { 1, 1, 4 }, new[] { p1.param.is_lock, p1.param.is_favorite, p1.param.prayer_level });

		// PrayerMenuDialog.SetSeedDialog: the seeds are filled up to life_seed_max.
		p1.param.life_seed = string.Empty;
		Call(api => { api.ExecutePrayerLifeseed("p1", 2); api.PrayerInfo("p1"); api.UserInfo(); });
		GameData.UpdatePrayerPamam("p1", WebAPI._PrayerInfoData);
		Assert.Equal(3, p1.param.life_seed.Length);
	}

	[Fact]
	public void ReleaseEmptiesTheSlotAndExtendAddsRoom()
	{
		UserData user = LoadLists();
		int room = user.data.user_prayer_max + user.data.user_prayer_charge_add;

		// PrayerSacrificeDialog.Sacrifice
		Call(api => { api.ExecutePrayerSacrifice("p2"); api.UserInfo(); api.WarriorList(1, 0, 1000); api.PrayerList(0, 0, 1000); api.PartyList(0, 1000); });
		user.warriorList = WebAPI._WarriorListData.warrior_list;
		user.prayerList = WebAPI._PrayerListData.prayer_list;
		GameData.MakeWarriorParamList();
		user.partyList = WebAPI._PartyListData.party_list;
		user.InitSaveData();
		Assert.DoesNotContain(user.prayerList, p => p.user_prayers_id == "p2");
		Assert.Empty(GameData.GetWarriorParam("w2").param.slot_list);

		// PrayerListDialog.PrayerExtend
		Call(api => { api.ExecuteUserExtend(2); api.UserInfo(); });
		user.SetUserData(WebAPI._UserInfoData);
		Assert.Equal(room + GameData.GetSetting().CEPrayer.extend, user.data.user_prayer_max + user.data.user_prayer_charge_add);
	}

	[Fact]
	public void SortFilterDialogSortsAndFiltersPrayers()
	{
		// PrayerListStage2.InitFilterSort: the list with its empty cell (master id 0) at the end.
		LoadLists();
		var list = GameData.MakePrayerParamList();
		list.Add(GameData.DummyPrayerParam());
		list[1].param.prayer_level = 5;
		list[2].param.prayer_evolution_level = 1;
		var shown = new System.Collections.Generic.Dictionary<GameData.PrayerParam, bool>();
		SortFilter sf = SortFilter.create();
		sf.p_sort_list = list;
		sf.onPrayerFilter = (p, on) => shown[p] = on;
		sf.Init();
		sf.InitFilter(true);
		sf.InitSort(true);
		sf.SetSort(true, 1);
		sf.OnPrayerFilter(-1);
		Assert.Equal("p3 p2 p1 ", Order(list));

		// Level, descending: ties by master id.
		sf.OpenPrayerSort();
		Click(sf, "sort/prayer/radiobtn_level");
		Click(sf, "sort/radiobtn_down");
		Click(sf, "btn_decide");
		Assert.Equal("p2 p1 p3 ", Order(list));
		Assert.Equal(-2, sf.GetSort());

		// Unevolved ones unchecked: only the evolved prayer and the empty cell stay shown.
		sf.OpenPrayerFilter();
		Click(sf, "filter/prayer/checkbox_unevolution");
		Click(sf, "btn_decide");
		Assert.Equal(new[] { false, false, true, true }, list.Select(p => shown[p]).ToArray());
		Assert.Equal((1 << 12) - 1 - (1 << 10), sf.filter_type);
	}

	static string Order(System.Collections.Generic.List<GameData.PrayerParam> list)
	{
		return string.Join(" ", list.Select(p => p.param.user_prayers_id));
	}
}
