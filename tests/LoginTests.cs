// The log in (GameLogin on the Android path as TitleTask runs it; the key kept by GameLoginUtil), and
// the master data (WebAPI.MastarLoad), against the server stand-in.
using System.Linq;
using Game;
using UnityEngine;
using Xunit;

public class LoginTests : GameTest
{
	const string KeyName = "yuba.android_login_key";

	public LoginTests()
	{
		Root.Initialize(typeof(TitleTask));
		PlayerLoop.Run(3);
	}

	// The Title scene's root as the engine loads it; its scene button starts TitleTask.StartLoginProcess, whose first
	// step asks for the terms: they are accepted.
	static void PressStart()
	{
		TitleStage title = SceneRoot<TitleStage>("Title", "DialogParent:Prirerex.DialogParent", "SceneButton:UIButton", "DebugOptionButton:UIButton",
			"ReplaceButton:UIButton", "DataClearButton:UIButton", "CacheClearButton:UIButton", "text_version:UILabel", "text_date:UILabel",
			"PrologueButton:UIButton", "BlockCollider", "title/guide/forpc", "title/guide/forsp");
		Assert.True(RunUntil(() => Root.Get().taskRootNode.currentTask is TitleTask, 60), "TitleTask");
		EventDelegate.Execute(Prirerex.Util.FindAndGetComponent<UIButton>(title.gameObject, "SceneButton").onClick);
		UserPolicyDialog terms = null;
		Assert.True(RunUntil(() => (terms = Object.FindObjectsOfType<UserPolicyDialog>().FirstOrDefault()) != null, 300), "terms");
		Prirerex.Util.Find(terms.gameObject, "btn_agree").SendMessage("OnClick");
	}

	// GameLogin.Login as TitleTask.StartLoginProcess calls it; true on success, false on a reported failure.
	internal static bool Login()
	{
		bool ok = false, failed = false;
		GameLogin login = new GameLogin();
		login.onLoginFailure += () => failed = true;
		login.Login(() => ok = true);
		Assert.True(RunUntil(() => ok || failed, 600));
		return ok;
	}

	[Fact]
	public void FirstRunCreatesTheUserAndStoresItsKeyTheNextRunLogsInWithIt()
	{
		Assert.True(Login());
		string key = PlayerPrefs.GetString(KeyName);
		string name = WebAPI.user_unique_name;
		Assert.Equal(key.Split(':')[0], server.FindUser(name).uuid);
		Assert.Equal(name, key.Split(':')[1]);
		Assert.Equal(server.FindUser(name).session_key, WebAPI.session_key);
		// A new user starts at tutorial step 1, which TitleTask reads to enter the tutorial and the prologue.
		Assert.Equal(1, WebAPI._LoginData.tutorial_no);
		// WebAPI's wait dialog is shown once and gone when the requests end.
		PlayerLoop.Run(30);
		Assert.Empty(Object.FindObjectsOfType<Prirerex.Dialog>());

		WebAPI.user_unique_name = string.Empty;
		Assert.True(Login());
		Assert.Equal(name, WebAPI.user_unique_name);
		Assert.Equal(key, PlayerPrefs.GetString(KeyName));
	}

	// UserPolicyController as TitleTask runs it before the login: Ready loads the terms, ShowConfirmDialog asks
	// for them when their hash is not the stored one. Returns whether the terms dialog was shown.
	static bool TermsAsked()
	{
		UserPolicyController policy = new UserPolicyController();
		bool ready = false, ended = false;
		policy.Ready(ErrorMessageUI.Get().dialogParent, () => ready = true);
		Assert.True(RunUntil(() => ready, 300));
		policy.ShowConfirmDialog(() => ended = true);
		if (ended)
		{
			return false;
		}
		UserPolicyDialog dialog = Object.FindObjectsOfType<UserPolicyDialog>()[0];
		Prirerex.Util.Find(dialog.gameObject, "btn_agree").SendMessage("OnClick");
		Assert.True(ended);
		return true;
	}

	[Fact]
	public void TheTermsAreAskedUntilAcceptedAndAgainWhenTheirHashDiffers()
	{
		Assert.True(TermsAsked());
		Assert.Equal(64, PlayerPrefs.GetString("user_policy_hash").Length);
		PlayerLoop.Run(2);
		Assert.False(TermsAsked());

		// Terms accepted under another text (TitleTask also drops the hash when the build changes).
		PlayerPrefs.SetString("user_policy_hash", "OLD");
		Assert.True(TermsAsked());
	}

	// The title from its scene's button to the next scene it asks for, the bundles' download accepted on the way.
	internal static void TitleToNextScene(Root.SceneType next)
	{
		PressStart();
		// AssetBundleCachingTask asks before it downloads the bundles the title's table lists.
		MessageDialog confirm = null;
		Assert.True(RunUntil(() => (confirm = Object.FindObjectsOfType<MessageDialog>().FirstOrDefault(d => d.GetComponentInParent<LoadingUI>() != null)) != null, 3000), "download asked");
		confirm.transform.Find("ButtonOK").GetComponent<UIEventListener>().onClick(null);
		Assert.True(RunUntil(() => Application.requestedLevels.Contains(next.ToString()), 3000), next + " asked");
	}

	// The title's login chain: the terms, GameLogin, the assets from the server's bundles, the store, the action tables;
	// then a new user (tutorial step 1) goes into the tutorial and the prologue, a user past the tutorial goes home.
	[Theory]
	[InlineData(1, Root.SceneType.prologue)]
	[InlineData(5, Root.SceneType.homemain)]
	public void TheTitlesLoginChainLeadsANewUserToThePrologueAndALaterOneHome(int tutorial_no, Root.SceneType next)
	{
		if (tutorial_no > 1)
		{
			Assert.True(Login());
			server.FindUser(WebAPI.user_unique_name).tutorial_no = tutorial_no;
		}
		TitleToNextScene(next);
		Assert.True(DefSoundTableUtil.isInitialized);
		Assert.True(ValriNex.ActionTableUtil.isInitialized);
		Assert.NotEqual(PurchaseBootstrap.InitializeState.None, PurchaseBootstrap.Get().initializeState);
		Assert.Equal(tutorial_no == 1, TutorialManager.IsTutorial());
		ValriNex.ActionTableUtil.Clear();
	}

	[Fact]
	public void AnUnknownUserClearsTheStoredKeyAndTheTitleSaysSo()
	{
		PlayerPrefs.SetString(KeyName, GameLoginUtil.NewGuid() + ":nobody");
		PressStart();
		Assert.True(RunUntil(() => Object.FindObjectsOfType<MessageDialog>().Any(d => d.text.StartsWith("通信できませんでした")), 600), "failure dialog");
		Assert.Equal(string.Empty, PlayerPrefs.GetString(KeyName));
	}

	[Fact]
	public void MastarLoadFillsTheSettingAndTheMasterTables()
	{
		Assert.True(Login());
		bool done = false;
		new WebAPI().MastarLoad(() => done = true);
		Assert.True(RunUntil(() => done, 600));

		Assert.Equal(100, GameData.GetSetting().gacha_cost_1);
		Assert.Equal(100, GameData.GetSetting().CEWarrior.extend_max);
		Assert.Equal(3, GeneDB.MasterWarrior.table.Count);
		Assert.Equal("gold_100", GeneDB.MasterArticle.table[0].charge_article_item_id);
		Assert.NotEmpty(GeneDB.MasterPrayer.table);
		Assert.NotEmpty(GeneDB.MasterYubaLevel.table);
		// The album (/album/prayer/list) marks the prayers the user has.
		Assert.True(PrayerCollection.GetCollection(1)[0].get_flag);
	}
}
