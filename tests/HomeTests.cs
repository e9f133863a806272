// The home: HomeStage.WebLoad's batch of server calls fills UserData and the param lists of GameData;
// the same batch runs headless through _Debug.DebugWebAPI.Login in web mode; UserInfoTask shows the profile.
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

	/// <summary>Lets LogoTask in through the Logo scene's root, as the engine would load it, so that the task tree is free
	/// to move and a scene's root that reports its load is not taken for the Logo's.</summary>
	internal static void LetLogoIn()
	{
		GameObject logo = new GameObject("Logo");
		new GameObject("UI").transform.parent = logo.transform;
		new GameObject("Logo").transform.parent = logo.transform;
		logo.AddComponent<LogoUI>();
		Assert.True(RunUntil(() => Root.Get().taskRootNode.currentTask is LogoTask, 30), "LogoTask");
	}

	// HomeStage.WebLoad on the home scene's root (TempleTests.Home): its batch fills UserData and
	// the param lists of GameData, and the home shows the user's figures and the badges of the floats.
	[Fact]
	public void WebLoadFillsUserDataAndTheParamListsAndTheHomeShowsThem()
	{
		Login();
		LetLogoIn();
		// The assets from the local resources, and the asset cache as the title sets it up.
		Prirerex.AssetResource.Initialize(null, null);
		GeneAsset.Initialize();
		GameObject root = TempleTests.LoadHome().gameObject;
		string home = "UI Main/HomeUI_Main/";

		UserData user = UserData.userData;
		Assert.Equal(WebAPI.user_unique_name, user.data.user_unique_name);
		Assert.Equal(3, GameData.warriorParam.Count);
		Assert.Equal(3, GameData.prayerParam.Count);
		Assert.NotNull(GameData.GetWarriorParamYuba());
		Assert.Equal(1, user.yubaInfo.hp_level);
		Assert.Equal(user.data.pyramid_level.ToString(), root.transform.Find(home + "info_pyramidlv/Label_lv").GetComponent<UILabel>().text);
		// The present float (icon 5) counts the user's box.
		Transform present = root.transform.Find(home + "float/float/float2/move");
		Assert.True(present.Find("float5").gameObject.activeSelf);
		int presents = server.FindUser(WebAPI.user_unique_name).lists["present_list"].Count();
		Assert.Equal(presents, user.home_info_data.present_num);
		Assert.Equal(presents.ToString(), present.Find("badge/Label_cnt").GetComponent<UILabel>().text);
	}

	// UserInfoTask asks for its scene; the scene's root (just the labels and the return button the stage fills) reports
	// its load, and the profile shows the user's name, level, records and capacities (the base plus what was bought).
	[Fact]
	public void UserInfoTaskShowsTheProfile()
	{
		Login();
		// The prayer room bought five larger (as the prayer list's extend does), and the user data as the home has it.
		Call(api => { api.ExecuteUserExtend(2); api.UserInfo(); });
		LetLogoIn();
		Prirerex.TaskRootNode tree = Root.Get().taskRootNode;
		tree.FindChild<LogoTask>().GetSibling<FadeTask>().SetCurrentTo(tree.FindChild<UserInfoTask>());
		Assert.True(RunUntil(() => Application.requestedLevels.Contains("userinfo"), 120), "userinfo asked");
		GameObject root = SceneRoot<UserInfoStage>("UserInfo", new[] { "title/btn_return:UIButton", "objectUserName/labelUserName:UILabel", "objectPyramidInfo/labelVal1:UILabel" }
			.Concat(Enumerable.Range(1, 6).Select(i => "labelStatics3/labelVal" + i + ":UILabel")).Concat(Enumerable.Range(1, 5).Select(i => "labelStatics/labelVal" + i + ":UILabel"))
			.Concat(Enumerable.Range(2, 3).Select(i => "labelStatics2/labelVal" + i + ":UILabel")).ToArray()).gameObject;
		Assert.True(RunUntil(() => tree.currentTask is UserInfoTask, 120), "UserInfoTask");
		PlayerLoop.Run(10);	// the figures count up

		System.Func<string, string> label = path => root.transform.Find(path).GetComponent<UILabel>().text;
		Assert.Equal(WebAPI.user_unique_name, label("objectUserName/labelUserName"));
		Assert.Equal("Lv. 1", label("objectPyramidInfo/labelVal1"));
		Assert.Equal("0％", label("labelStatics/labelVal5"));
		Assert.Equal("105人", label("labelStatics2/labelVal3"));
		Assert.Equal("30人", label("labelStatics2/labelVal2"));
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

	// A date the server leaves out or sends unreadable is the game's time now, not the year 1.
	[Fact]
	public void AnUnreadableDateIsTheGameTimeNow()
	{
		System.DateTime before = GameData.GetNow();
		Assert.InRange(GameData.StringToDate("2015/01/01"), before, GameData.GetNow());
		Assert.InRange(GameData.StringToDate(null), before, GameData.GetNow());
	}
}
