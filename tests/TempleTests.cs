// Job 7, the temple level-up: HomeStage.PyramidDialog offers it when the skulls cover pyramid_level_next, sends
// /execute/pyramid/levelup with the refresh calls and takes the new user data in; /pyramid/episode gives an episode.
using Game;
using Xunit;

public class TempleTests : GameTest
{
	static void LoadUser()
	{
		HomeTests.Login();
		HomeTests.Call(api => api.UserInfo());
		UserData.userData.SetUserData(WebAPI._UserInfoData);
	}

	[Fact]
	public void LevelupRaisesTheTempleAndItsLimitsAndTheRefreshBringsThemIn()
	{
		LoadUser();
		UserData user = UserData.userData;
		WebAPIResponse.UserInfoData before = user.data.Clone();

		// onEvolutionAPI's batch, taken in as it takes it.
		HomeTests.Call(api =>
		{
			api.ExecutePyramidLevelup();
			api.UserInfo();
			api.WarriorList(1, 0, 1000);
			api.AchievementList(0, 1000);
			api.OrdealList(0, 1000);
			api.FriendRewardList(0, 1000);
			api.FriendAchievementList(0, 1000);
		});
		user.SetUserData(WebAPI._UserInfoData);
		user.warriorList = WebAPI._WarriorListData.warrior_list;
		GameData.MakeWarriorParamList();

		Assert.Equal(before.pyramid_level + 1, user.data.pyramid_level);
		Assert.Equal(before.user_dokuro - before.pyramid_level_next, user.data.user_dokuro);
		// The summary after the evolution shows the limits that rose.
		WebAPIResponse.ExecutePyramidLevelupData levelup = WebAPI._ExecutePyramidLevelupData;
		Assert.True(levelup.user_warrior_max > before.user_warrior_max);
		Assert.Equal(user.data.user_warrior_max, levelup.user_warrior_max);
		Assert.Equal(before.user_dokuro, levelup.user_dokuro_before);

		// An achievement with an episode (is_pyramid_episode) opens it through /pyramid/episode.
		WebAPIData.AchievementList achievement = WebAPI._AchievementListData.achievement_list.Find(a => a.is_pyramid_episode == 1);
		HomeTests.Call(api => api.PyramidEpisode(1, achievement.master_achievement_id));
		Assert.NotEmpty(WebAPI._PyramidEpisodeData.episode_text);
	}

	[Fact]
	public void LevelupTheSkullsDoNotCoverIsNotOfferedAndTheServerRefusesIt()
	{
		LoadUser();
		HomeTests.Call(api => { api.ExecutePyramidLevelup(); api.UserInfo(); });
		UserData.userData.SetUserData(WebAPI._UserInfoData);

		// The skulls no longer cover the next level; asked anyway, PyramidDialog's error function leaves the code to
		// the message dialog.
		int level = UserData.userData.data.pyramid_level;
		Assert.Equal(WebAPIStatus.Message(WebAPIStatus.CODE.ShortageDokuro),
			HomeTests.Refused(api => api.ExecutePyramidLevelup(), code => false));
		HomeTests.Call(api => api.UserInfo());
		Assert.Equal(level, WebAPI._UserInfoData.pyramid_level);
	}
}
