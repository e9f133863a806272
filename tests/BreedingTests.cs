// Job 13, breeding and childbirth: a warrior and a prayer share a bed (ChigiriStage.Chigiri), the pregnancy list
// (GravidaListStage2.WebLoad) and the birth that brings a new warrior (GravidaListStage2.BirthChild and BirthDemo);
// the seed a pairing uses. (The item that refills the seeds, /execute/prayer/lifeseed, is tested with the prayers.)
using System.Linq;
using Game;
using Xunit;
using static HomeTests;

public class BreedingTests : ListsTest
{
	[Fact]
	public void PairingThenBirthBringsANewWarrior()
	{
		UserData user = LoadLists();
		GameData.WarriorParam father = GameData.GetWarriorParam("w1");
		GameData.PrayerParam mother = GameData.GetPrayerParam("p1");

		// ChigiriStage.Chigiri
		Call(api => { api.ExecuteSharebed("w1", "p1"); api.PrayerList(0, 0, 1000); api.PregnancyList(0, 1000); api.UserInfo(); });
		mother.param.life_seed = WebAPI._ExecuteSharebedData.life_seed;
		user.prayerList = WebAPI._PrayerListData.prayer_list;
		GameData.MakeGravidaParamList();

		// GravidaListStage2.WebLoad and the list it builds.
		Call(api => api.PregnancyList(0, 1000));
		GameData.GravidaParam child = GameData.MakeGravidaParamList().Single();
		Assert.Same(father, child.warrior);
		Assert.Same(mother, child.prayer);

		// GravidaListStage2.BirthChild, then BirthDemo finds the new warrior.
		Call(api => { api.ExecuteChildbearing(child.user_child_warriors_id, 0); api.PregnancyList(0, 1000); api.UserInfo(); api.WarriorList(1, 0, 1000); api.PrayerList(0, 0, 1000); });
		user.SetUserData(WebAPI._UserInfoData);
		user.warriorList = WebAPI._WarriorListData.warrior_list;
		user.prayerList = WebAPI._PrayerListData.prayer_list;
		GameData.MakeWarriorParamList();
		GameData.MakePrayerParamList();
		GameData.WarriorParam born = GameData.GetWarriorParam(WebAPI._ExecuteChildbearingData.user_warriors_id);
		Assert.NotNull(born);
		Assert.Equal(WebAPI._ExecuteChildbearingData.warrior_name, born.param.warrior_name);
		Assert.Equal(4, GameData.warriorParam.Count);
		Assert.Equal(0, WebAPI._PregnancyListData.count);
		Assert.Equal(0, GameData.GetPregnancyNum());
	}

	[Fact]
	public void PairingUsesASeedAndCarriesUntilBirth()
	{
		UserData user = LoadLists();
		Call(api => { api.ExecuteSharebed("w2", "p2"); api.PrayerList(0, 0, 1000); });
		Assert.Equal(string.Empty, WebAPI._ExecuteSharebedData.life_seed);
		user.prayerList = WebAPI._PrayerListData.prayer_list;
		GameData.MakePrayerParamList();
		// A carrying prayer counts against the room for pregnancies (pregnant_max).
		Assert.Equal(1, GameData.GetPregnancyNum());
		Assert.Equal(GameData.PrayerParam.Status.Wait, GameData.GetPrayerParam("p2").param.status);
	}
}
