// Job 2, the log in (GameLogin on the Android path as TitleTask runs it; the key kept by GameLoginUtil), and
// job 3, the master data (WebAPI.MastarLoad), against the server stand-in.
using Game;
using UnityEngine;
using Xunit;

public class LoginTests : GameTest
{
	const string KeyName = "yuba.android_login_key";

	public LoginTests()
	{
		Root.Initialize(typeof(LogoTask));
		PlayerLoop.Run(3);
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

	[Fact]
	public void AfterTheLoginTheTitlesAssetStepsEndInTurn()
	{
		Assert.True(Login());
		// TitleTask.AssetResourceInitialize: the asset setting from the server, the UI sounds (which need the
		// sound tables before ActionTableUtil loads them), the first prayer's voice; then the store and the
		// action tables from the server's bundles.
		bool ended = false;
		AssetResourceControl.Clear();
		AssetResourceControl.Initialize(() => SoundUISE.Get(() => GeneAsset.FirstPrayerVoiceLoad(() =>
		{
			PurchaseBootstrap.Get().Start();
			ValriNex.ActionTableUtil.Initialize(() => ended = true);
		})));
		Assert.True(RunUntil(() => ended, 3000));
		Assert.True(DefSoundTableUtil.isInitialized);
		ValriNex.ActionTableUtil.Clear();
	}

	[Fact]
	public void AnUnknownUserClearsTheStoredKeyAndReportsTheFailure()
	{
		PlayerPrefs.SetString(KeyName, GameLoginUtil.NewGuid() + ":nobody");
		Assert.False(Login());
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
