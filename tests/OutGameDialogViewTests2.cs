// Issue 13, the prefab views of the out-game dialogs (second share): each view opens through its own class as its
// job opens it, with the state of a logged-in user whose home batch is loaded, and one of its buttons answers, with
// no exception and no lookup of the class missing from the view.
using System.Linq;
using Game;
using Prirerex;
using UnityEngine;
using Xunit;

public class OutGameDialogViewTests2 : MapTest
{
	public OutGameDialogViewTests2()
	{
		// The rest of HomeStage.WebLoad's batch.
		HomeTests.Call(api => { api.FriendRewardList(0, 1000); api.FriendAchievementList(0, 1000); });
	}

	static DialogParent Parent()
	{
		return ErrorMessageUI.Get().dialogParent;
	}

	// The dialog of class T once it is shown.
	static T Shown<T>() where T : Component
	{
		T found = null;
		Assert.True(RunUntil(() => (found = Object.FindObjectsOfType<T>().LastOrDefault(d => d.GetComponent<Dialog>().state == Dialog.State.Show)) != null, 300), typeof(T).Name);
		return found;
	}

	static void Press(Component dialog, string button)
	{
		EventDelegate.Execute(Util.FindAndGetComponent<UIButton>(dialog.gameObject, button).onClick);
	}

	static bool Closed<T>() where T : Component
	{
		return RunUntil(() => Object.FindObjectsOfType<T>().Length == 0, 60);
	}

	static bool Active(Component dialog, string path)
	{
		return Util.Find(dialog.gameObject, path).activeSelf;
	}

	static int Rows(Component dialog, string grid)
	{
		return Util.Find(dialog.gameObject, grid).transform.childCount;
	}

	// The stamp of a reward pop-up is held: its end brings in the first prayer's comment, UI/conversation's view.
	static void HoldStamp(Component dialog)
	{
		Util.FindAndGetComponent<TweenRotation>(dialog.gameObject, "FG/tassei/sumi").enabled = false;
	}

	// The friend and kokoroe folders, as HomeStage.WebLoad loads them for the home's dialogs.
	static AssetHolder FriendAssets()
	{
		bool loaded = false;
		AssetHolder holder = AssetResource.MakeAssetHolder();
		holder.AddLoadAsset("/Archive/Data/Friend/");
		holder.AddLoadAsset("/Archive/Data/Kokoroe/");
		holder.StartLoadAsset(() => loaded = true);
		Assert.True(RunUntil(() => loaded, 300));
		return holder;
	}

	void NoErrors()
	{
		// All but the WebAPI wait dialog's lookup of an earlier one, which logs its miss before it makes one.
		Assert.Empty(errors.ToString().Split('\n').Where(line => line.Length > 0 && !line.Contains("path:Dialog parent:/DialogCamera")));
	}

	[Fact]
	public void TheFirstTransferCodeDialogsShowTheCodeAndTakeOne()
	{
		bool ended = false;
		new ReplacecodeController().Start(Parent(), () => ended = true);
		ReplacecodeDialog code = Shown<ReplacecodeDialog>();
		Assert.Equal(server.FindUser(WebAPI.user_unique_name).pass_code, Util.FindAndGetComponent<UILabel>(code.gameObject, "code/Label").text);
		Press(code, "btn_ok");
		Assert.True(ended);

		bool? replaced = null;
		new ReplacecodeInputController().Start(Parent(), ok => replaced = ok);
		ReplacecodeInputDialog input = Shown<ReplacecodeInputDialog>();
		Util.FindAndGetComponent<UIInput>(input.gameObject, "code/Label").value = "abc";
		Assert.Equal("ABC", Util.FindAndGetComponent<UIInput>(input.gameObject, "code/Label").value);
		Press(input, "btn_return");
		Assert.False(replaced);
		Assert.True(Closed<ReplacecodeInputDialog>());
		NoErrors();
	}

	[Fact]
	public void TheRewardPopUpsTakeTheirRewardAndClose()
	{
		AssetHolder assets = FriendAssets();
		bool returned = false;
		// HomeStage.DispOracle
		RevelationDialog revelation = RevelationDialog.create();
		revelation.SetParam(WebAPI._OrdealListData.ordeal_list.Find(o => o.status == 2));
		revelation.onReturn = () => returned = true;
		HoldStamp(revelation);
		revelation.Show(Parent());
		Press(Shown<RevelationDialog>(), "FG/OKButton");
		Assert.True(returned && Closed<RevelationDialog>());
		// HomeStage.DispAchievement: the same view.
		AchievementDialog achievement = AchievementDialog.create();
		achievement.SetParam(WebAPI._AchievementListData.achievement_list.Find(a => a.status == 2));
		HoldStamp(achievement);
		achievement.Show(Parent());
		Press(Shown<AchievementDialog>(), "FG/OKButton");

		// HomeStage.DispFriendAchievement and DispFriendReward: one view, two classes.
		FriendAchievementDialog.asset = assets;
		FriendAchievementDialog.LoadAndShow(Parent(), d => { d.SetParam(WebAPI._FriendAchievementListData.friend_achievement_list[0]); HoldStamp(d); });
		Press(Shown<FriendAchievementDialog>(), "FG/OKButton");
		FriendRewardDialog.asset = assets;
		FriendRewardDialog.LoadAndShow(Parent(), d => { d.SetParam(WebAPI._FriendRewardListData.friend_reward_list.Find(r => r.status == 2)); HoldStamp(d); });
		Press(Shown<FriendRewardDialog>(), "FG/OKButton");
		Assert.True(Closed<AchievementDialog>() && Closed<FriendAchievementDialog>() && Closed<FriendRewardDialog>());
		Assert.Equal(3, WebAPI._FriendAchievementListData.friend_achievement_list[0].status);
		NoErrors();
	}

	[Fact]
	public void TheOracleAndFriendListsShowTheirRowsAndLeadToEachOther()
	{
		FriendAchievementList.asset = FriendAssets();
		RevelationList revelations = RevelationList.create();
		revelations.SetParam();
		revelations.Show(Parent());
		Assert.Equal(1, Rows(Shown<RevelationList>(), "FG/List/ScrollDaily/Grid"));
		Press(revelations, "FG/List/Tab3");
		Assert.Equal(WebAPI._OrdealListData.ordeal_list.Count, Rows(revelations, "FG/List/ScrollDaily/Grid"));

		Press(revelations, "title/btn_achievefriend");
		FriendAchievementList friends = Shown<FriendAchievementList>();
		Press(friends, "FG/List/Tab3");
		Assert.Equal(WebAPI._FriendAchievementListData.friend_achievement_list.Count, Rows(friends, "FG/List/ScrollAchievement/Grid"));

		// The friend code of the user and the friend reward list.
		Press(friends, "title/btn_friend_code");
		FriendcodeDialog code = Shown<FriendcodeDialog>();
		Assert.Equal(server.FindUser(WebAPI.user_unique_name).friendcode, Util.FindAndGetComponent<UILabel>(code.gameObject, "code/Label").text);
		Press(code, "btn_ok");
		Press(friends, "title/btn_friend_achieve");
		FriendRewardListDialog rewards = Shown<FriendRewardListDialog>();
		Assert.Equal(WebAPI._FriendRewardListData.friend_reward_list.Count, Rows(rewards, "UI/List/Grid"));
		Press(rewards, "UI/Button/btn_close");
		Assert.True(Closed<FriendcodeDialog>() && Closed<FriendRewardListDialog>());
		NoErrors();
	}

	[Fact]
	public void TheFriendCodeInputAndTheKokoroeButtonOpenAndClose()
	{
		AssetHolder assets = FriendAssets();
		// HomeStage.DispFrinedcodeInput: going back sends no code.
		string submitted = "none";
		FriendcodeInputDialog.asset = assets;
		FriendcodeInputDialog.LoadAndShow(Parent(), d => d.onSubmit = c => submitted = c);
		Press(Shown<FriendcodeInputDialog>(), "btn_return");
		Assert.True(Closed<FriendcodeInputDialog>());
		Assert.Null(submitted);

		// HomeStage.OnStart's kokoroe button opens the kokoroe dialog.
		KokoroeDialog.asset = assets;
		Dialog button = KokoroeDialog.ButtonSet(Parent());
		Press(button, "btn_kokoroe");
		Press(Shown<KokoroeDialog>(), "btn_return");
		Assert.True(Closed<KokoroeDialog>());
		NoErrors();
	}

	[Fact]
	public void ASacrificeOfAPartyWarriorIsWarnedThenConfirmedAndItsResultShown()
	{
		// WarriorDetailSet.OnSacrifice
		GameData.WarriorParam warrior = GameData.GetWarriorParam(UserData.userData.partyList[0].warrior1_serial_id);
		GameData.WarriorParam confirmed = null;
		SacrificeWarriorDialog dialog = SacrificeWarriorDialog.create();
		dialog.SetSacrifice(warrior);
		dialog.onConfirm = w => confirmed = w;
		dialog.Show(Parent());
		Press(Shown<SacrificeWarriorDialog>(), "Button/ButtonApply");
		Press(Shown<SacrificeWarriorWarningDialog>(), "Warning/ButtonApply");
		Assert.True(RunUntil(() => confirmed != null, 300));
		Assert.Same(warrior, confirmed);

		// Its onConfirm's sacrifice, then EndSacrifice.
		HomeTests.Call(api => api.ExecuteWarriorSacrifice(warrior.param.user_warriors_id));
		dialog.EndDialog();
		bool returned = false;
		SacrificeWarriorResultDialog result = SacrificeWarriorResultDialog.create();
		result.SetSacrifice(warrior);
		result.onReturn = () => returned = true;
		result.Show(Parent());
		Assert.Equal(WebAPI._ExecuteWarriorSacrificeData.warrior_type_level.ToString(), Util.FindAndGetComponent<UILabel>(Shown<SacrificeWarriorResultDialog>().gameObject, "WarriorLevel/ResultLv").text);
		Press(result, "ButtonOK");
		Assert.True(returned && Closed<SacrificeWarriorResultDialog>() && Closed<SacrificeWarriorDialog>());
		NoErrors();
	}

	[Fact]
	public void ACampaignCodeShowsWhatItGave()
	{
		// HomeStage's campaign code button; the success dialog opens under the home scene's "UI Effect/UIEffectObject".
		new GameObject("UIEffectObject").transform.parent = new GameObject("UI Effect").transform;
		SerialcodeDialog dialog = SerialcodeDialog.create();
		dialog.Show(Parent());
		Util.FindAndGetComponent<UIInput>(Shown<SerialcodeDialog>().gameObject, "base_m/code/Label").value = "STANDIN001";
		Press(dialog, "base_m/btn_ok");
		SerialcodeSuceessDialog success = Shown<SerialcodeSuceessDialog>();
		Assert.Equal(WebAPI._ExecuteCampaignCodeData.campaign_name, Util.FindAndGetComponent<UILabel>(success.gameObject, "base_m/label_CampaignName").text);
		Assert.NotEmpty(Util.FindAndGetComponent<UILabel>(success.gameObject, "base_m/Detail/label_text").text);
		Press(success, "base_m/btn_ok");
		Assert.True(Closed<SerialcodeSuceessDialog>() && Closed<SerialcodeDialog>());
		NoErrors();
	}

	[Fact]
	public void ANewerServerVersionAsksForTheUpdateAndGoesBackToTheTitle()
	{
		string version = server.Version;
		server.Version = "99";
		try
		{
			// WebAPI.ShowErrorDialog's VersionError.
			new WebAPI().HomeInfo();
			MaintenanceDialog dialog = Shown<MaintenanceDialog>();
			Assert.True(Active(dialog, "titlebase/title_update") && Active(dialog, "Info/label_update"));
			Assert.False(Active(dialog, "titlebase/title_maintenance") || Active(dialog, "Info/label_maintenance"));
			Press(dialog, "Info/btn_OK");
			Assert.True(RunUntil(() => Root.Get().taskRootNode.taskTransitionInfo.nextCurrent is TitleTask, 300));
			Assert.True(Closed<MaintenanceDialog>());
		}
		finally
		{
			server.Version = version;
		}
		NoErrors();
	}

	[Fact]
	public void TheCommonMessagesOfAPregnantSacrificeAndTheRecoveriesShowTheirPanels()
	{
		// PrayerMenuDialog.SetSacrificeDialog for a pregnant prayer.
		bool ok = false;
		CommonMessageDialog dialog = CommonMessageDialog.create();
		dialog.PrayerPregnancyScrifice();
		dialog.Show(Parent());
		dialog.onOK = () => ok = true;
		Assert.True(Active(dialog, "common_pregnancysacrifice"));
		Press(dialog, "common_pregnancysacrifice/btn_gravida");
		Assert.True(ok);

		// The notices of the recoveries, each with its own label.
		foreach (var shown in new[] { (CommonMessageDialog.TextType.WarriorHPMax, "label_warrior_HPmax"),
			(CommonMessageDialog.TextType.WarriorHPRecovery, "label_warrior_HPrecovery"),
			(CommonMessageDialog.TextType.PrayerSeedRecorvery, "label_prayer_seedrecorvery"),
			(CommonMessageDialog.TextType.PrayerFatgueRecorvery, "label_prayer_fatguerecorvery") })
		{
			dialog = CommonMessageDialog.create();
			dialog.SetType(shown.Item1);
			dialog.Show(Parent());
			Assert.Equal(shown.Item2, dialog.transform.Find("common_text").GetComponentsInChildren<UILabel>().Single().name);
			Press(dialog, "common_text/btn_ok");
		}
		Assert.True(Closed<CommonMessageDialog>());
		NoErrors();
	}
}
