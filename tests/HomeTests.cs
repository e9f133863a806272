// Job 6, the home: HomeStage.WebLoad's batch of server calls fills UserData and the param lists of GameData;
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

	/// <summary>Part of a scene's root, as the engine's scene load makes it: the objects on each path under root (made
	/// where missing), with a T on the last one.</summary>
	internal static void Add<T>(GameObject root, params string[] paths) where T : Component
	{
		foreach (string path in paths)
		{
			Transform parent = root.transform;
			foreach (string name in path.Split('/'))
			{
				Transform child = parent.Find(name);
				if (child == null)
				{
					child = new GameObject(name).transform;
					child.parent = parent;
				}
				parent = child;
			}
			parent.gameObject.AddComponent<T>();
		}
	}

	// HomeStage.WebLoad on the home scene's root (just the objects its build looks up): its batch fills UserData and
	// the param lists of GameData, and the home shows the user's figures and the badges of the floats.
	[Fact]
	public void WebLoadFillsUserDataAndTheParamListsAndTheHomeShowsThem()
	{
		Login();
		LetLogoIn();
		// The assets from the local resources, and the asset cache as the title sets it up.
		Prirerex.AssetResource.Initialize(null, null);
		GeneAsset.Initialize();
		GameObject root = new GameObject("Home");
		string conv = "UI Main/UI Main/conversation/", home = "UI Main/HomeUI_Main/", chigiri = "UI Main/HomeUI_Chigiri/";
		Add<Transform>(root, "UI Effect/ModalPanel", conv + "bg/clicktpnext", conv + "modal", home + "banner", "banner",
			"L3_Pyramid/PyramidEye", chigiri + "collider");
		foreach (string name in new[] { "left", "right", "left_warrior", "right_warrior", "left_prayer", "right_prayer" })
			Add<Transform>(root, conv + "character/" + name);
		for (int i = 2; i <= 7; i++)
			Add<Transform>(root, home + "EyeCollider/height" + i);
		Add<Prirerex.DialogParent>(root, "UI Effect/DialogParent");
		Add<Animator>(root, "UI Main/HomeUI_Main", "UI Main/HomeUI_Chigiri", "HomeBG/HomeBackgrounds_HomeBG/HomeBackgrounds_HomeBG/AnimController");
		Add<UILabel>(root, home + "info_pyramidlv/Label_lv", home + "info_dokuro/Label_cnt", home + "info_dokurogold/Label_cnt");
		foreach (string name in new[] { "u01heaven", "u02wind", "u03fire", "u04water" })
			Add<UILabel>(root, chigiri + "info/info_uru/" + name + "/Label_cnt");
		foreach (string name in new[] { "k01glassland", "k02forest", "k03canyon", "k04island", "k05highmountain", "k06cave" })
			Add<UILabel>(root, chigiri + "info_kioku/" + name + "/Label_cnt");
		foreach (string name in new[] { "btn_gotochigiri", "btn_quest", "btn_pyramid", "btn_gacha", "btn_shop", "btn_menu" })
			Add<UIButton>(root, home + "button/" + name);
		foreach (string name in new[] { "btn_warrior_details", "btn_warrior_list", "btn_chigiri", "btn_inori_list", "btn_inori_details", "btn_back" })
			Add<UIButton>(root, chigiri + "button/" + name);
		// Seven float slots; the two this user's home fills (an ordeal, the present box) show an icon and a badge.
		for (int i = 1; i <= 7; i++)
			Add<UIButton>(root, home + "float/float/float" + i);
		for (int i = 1; i <= 2; i++)
		{
			string move = home + "float/float/float" + i + "/move/";
			Add<UILabel>(root, move + "badge/Label_cnt");
			Add<Transform>(root, move + "badge/base_s", move + "badge/base_m", move + "badge/base_l");
			for (int icon = 1; icon <= 7; icon++)
				Add<Transform>(root, move + "float" + icon);
		}
		HomeStage stage = root.AddComponent<HomeStage>();
		bool done = false;
		stage.WebLoad(() => done = true);
		Assert.True(RunUntil(() => done, 600), "WebLoad");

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
		GameObject root = new GameObject("UserInfo");
		Add<UIButton>(root, "title/btn_return");
		Add<UILabel>(root, "objectUserName/labelUserName", "objectPyramidInfo/labelVal1");
		for (int i = 1; i <= 6; i++)
			Add<UILabel>(root, "labelStatics3/labelVal" + i);
		for (int i = 1; i <= 5; i++)
			Add<UILabel>(root, "labelStatics/labelVal" + i);
		Add<UILabel>(root, "labelStatics2/labelVal2", "labelStatics2/labelVal3", "labelStatics2/labelVal4");
		root.AddComponent<UserInfoStage>();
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
}
