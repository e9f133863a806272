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

	internal static AssetHolder FriendAssets()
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
	public void ABirthPlaysItsStartThenItsResultAndCloses()
	{
		// GravidaListStage2.BirthChild's batch, after a pairing.
		HomeTests.Call(api => { api.ExecuteSharebed("w1", "p1"); api.PregnancyList(0, 1000); });
		HomeTests.Call(api => { api.ExecuteChildbearing(WebAPI._PregnancyListData.pregnancy_list[0].user_child_warriors_id, 0); api.UserInfo(); api.WarriorList(1, 0, 1000); api.PrayerList(0, 0, 1000); });
		UserData.userData.SetUserData(WebAPI._UserInfoData);
		UserData.userData.warriorList = WebAPI._WarriorListData.warrior_list;
		UserData.userData.prayerList = WebAPI._PrayerListData.prayer_list;
		GameData.MakeWarriorParamList();
		GameData.MakePrayerParamList();

		// BirthDemo: the start dialog ends on its animation's event, then the result dialog.
		WebAPIResponse.ExecuteChildbearingData result = WebAPI._ExecuteChildbearingData;
		GameData.WarriorParam born = GameData.GetWarriorParam(result.user_warriors_id);
		bool returned = false;
		WarriorBornStartDialog start = WarriorBornStartDialog.create();
		start.SetData(result);
		start.onReturn = () =>
		{
			WarriorBornDialog ev = WarriorBornDialog.create();
			ev.SetBirthData(result, null, born);
			ev.onReturn = () => returned = true;
			ev.Show(Parent());
		};
		start.Show(Parent());
		Util.FindAndGetComponent<AnimEvent>(Shown<WarriorBornStartDialog>().gameObject, "Anim").AnimEventRecv("EndTiming");
		WarriorBornDialog dialog = Shown<WarriorBornDialog>();
		Assert.Equal(born.param.warrior_name, Util.FindAndGetComponent<UILabel>(dialog.gameObject, "ResultMessage/Result_label_WarriorName/label").text);
		foreach (string tag in new[] { "WarriorBorn1", "WarriorBorn2", "WarriorBorn3", "WarriorBornEnd", "VoiceStart" })
			Util.FindAndGetComponent<AnimEvent>(dialog.gameObject, "Anim").AnimEventRecv(tag);
		Assert.True(Active(dialog, "btn"));
		Press(dialog, "btn/btn_return");
		Assert.True(returned && Closed<WarriorBornDialog>() && Closed<WarriorBornStartDialog>());
		NoErrors();
	}

	[Fact]
	public void TheCommonMessagesOfAFullRosterAPregnantSacrificeAndTheRecoveriesShowTheirPanels()
	{
		// GravidaListStage2.BirthChild with a full roster.
		bool ok = false;
		CommonMessageDialog dialog = CommonMessageDialog.create();
		dialog.WarriorMax();
		dialog.Show(Parent());
		dialog.onOK = () => ok = true;
		WebAPIResponse.UserInfoData user = UserData.userData.data;
		Assert.Equal((user.user_warrior_max + user.user_warrior_charge_add).ToString(), Util.FindAndGetComponent<UILabel>(dialog.gameObject, "common_warriormax/label_num").text);
		Press(dialog, "common_warriormax/btn_towarrior");
		Assert.True(ok);

		// PrayerMenuDialog.SetSacrificeDialog for a pregnant prayer.
		ok = false;
		dialog = CommonMessageDialog.create();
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
