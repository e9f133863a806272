// The prefab views of the out-game dialogs (second share): each view opens through its own class as its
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
		TempleTests.LoadHome();
	}

	static bool Active(Component dialog, string path)
	{
		return Util.Find(dialog.gameObject, path).activeSelf;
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
		AssetHolder assets = FriendAchievementList.asset;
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
