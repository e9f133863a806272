// Job 6, the home: HomeStage.WebLoad's batch of server calls fills UserData and the param lists of GameData;
// the same batch runs headless through _Debug.DebugWebAPI.Login in web mode.
using System.Linq;
using Game;
using UnityEngine;
using Xunit;

public class HomeTests : GameTest
{
	/// <summary>Logs in as the program does (GameLogin, Android path: the key is kept in PlayerPrefs) and loads the master data.</summary>
	internal static void Login()
	{
		Root.Initialize(typeof(LogoTask));
		PlayerLoop.Run(3);
		Assert.True(LoginTests.Login());
		// Then the master data, as the title loads it.
		bool loaded = false;
		new WebAPI().MastarLoad(() => loaded = true);
		Assert.True(RunUntil(() => loaded, 300));
	}

	/// <summary>Queues calls on one WebAPI, as the screens do, and runs frames until all have ended.</summary>
	internal static void Call(System.Action<WebAPI> queue)
	{
		bool done = false;
		WebAPI api = new WebAPI();
		queue(api);
		api.RequestAllEnd(() => done = true);
		Assert.True(RunUntil(() => done, 300));
	}

	/// <summary>Queues calls that the server refuses: the calls' end never comes, and the code goes to the
	/// error function or, unhandled, to the message dialog, whose text is returned.</summary>
	internal static string Refused(System.Action<WebAPI> queue, System.Func<int, bool> errorFunction = null)
	{
		bool done = false, errored = false;
		WebAPI api = new WebAPI();
		queue(api);
		if (errorFunction != null)
			api.SetErrorFunction(code => { errored = true; return errorFunction(code); });
		api.RequestAllEnd(() => done = true);
		MessageDialog dialog = null;
		RunUntil(() => (dialog = Object.FindObjectsOfType<MessageDialog>().FirstOrDefault()) != null || done || errored, 300);
		Assert.False(done);
		if (dialog == null)
			return null;
		Object.Destroy(dialog.gameObject);
		return dialog.text;
	}

	public override void Dispose()
	{
		_Debug.DebugWebAPI.SetWebMode(false);
		base.Dispose();
	}

	[Fact]
	public void WebLoadsBatchFillsUserDataAndTheParamListsThenTheHomeAsksForItsNotices()
	{
		Login();
		// HomeStage.WebLoad's batch, taken in as it takes it.
		Call(api =>
		{
			api.UserInfo();
			api.HomeInfo();
			api.OrdealList(0, 1000);
			api.AchievementList(0, 1000);
			api.FriendRewardList(0, 1000);
			api.FriendAchievementList(0, 1000);
			api.WarriorList(1, 0, 1000);
			api.PrayerList(0, 0, 1000);
			api.PartyList(0, 1000);
			api.YubaInfo();
			api.AnnounceMessage(0, 1000);
		});
		UserData user = UserData.userData;
		user.SetUserData(WebAPI._UserInfoData);
		user.SetHomeInfoData(WebAPI._HomeInfoData);
		user.warriorList = WebAPI._WarriorListData.warrior_list;
		user.prayerList = WebAPI._PrayerListData.prayer_list;
		user.partyList = WebAPI._PartyListData.party_list;
		Assert.Equal(3, GameData.MakeWarriorParamList().Count);
		Assert.Equal(3, GameData.MakePrayerParamList().Count);
		user.yubaInfo = WebAPI._YubaInfoData;
		user.InitSaveData();

		Assert.Equal(WebAPI.user_unique_name, user.data.user_unique_name);
		Assert.NotNull(GameData.GetWarriorParamYuba());
		// The present badge counts the user's box.
		Assert.Equal(server.FindUser(WebAPI.user_unique_name).lists["present_list"].Count(), user.home_info_data.present_num);
		Assert.Equal(1, user.yubaInfo.hp_level);

		// Then the adverts, banners, the stamp card of the login bonus and the notice of the transfer menu.
		Call(api =>
		{
			api.AnnounceAdvertise(0, 1000);
			api.AnnounceBanner(0, 1000);
			api.HomeStampcard();
			api.TextMessage(30);
		});
		Assert.NotNull(WebAPI._AnnounceAdvertiseData);
		Assert.NotNull(WebAPI._AnnounceBannerData);
		Assert.NotNull(WebAPI._HomeStampcardData);
		Assert.NotEmpty(WebAPI._TextMessageData.message);
	}

	[Fact]
	public void WebModeLoginRunsTheHomeBatchIntoUserDataAndGameData()
	{
		Login();
		// The assets from the local resources (no asset bundles are served), as the action table tests load them.
		bool ready = false;
		Prirerex.AssetResource.Initialize(null, _ok => ready = _ok);
		Assert.True(ready);
		bool done = false;
		_Debug.DebugWebAPI.SetWebMode(true);
		_Debug.DebugWebAPI.Login(() => done = true);
		Assert.True(RunUntil(() => done, 1800));

		Assert.Equal(WebAPI.user_unique_name, UserData.userData.data.user_unique_name);
		Assert.Equal(WebAPI._WarriorListData.warrior_list.Count, GameData.warriorParam.Count);
		Assert.Equal(WebAPI._PrayerListData.prayer_list.Count, GameData.prayerParam.Count);
	}
}
