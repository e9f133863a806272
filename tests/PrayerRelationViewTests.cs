// The prefab views of job 20 and the screens around it (Help/, PrayerRelation/, Data/SkitBG/), each opened through its
// own class as the program opens it: PrayerDetailController with its unlock dialog, a SkitRoot with its title, images
// and backgrounds, the relation screen's dialogs and locked box, and the help overlays of the screens.
using System.Linq;
using Game;
using Prirerex;
using UnityEngine;
using Xunit;

public class PrayerRelationViewTests : MapTest
{
	/// <summary>What was logged as an error, less WebAPI's own lookup of its wait dialog, which each server call logs.</summary>
	string Errors()
	{
		return this.errors.ToString().Replace("[Error] みつからない path:Dialog parent:/DialogCamera\n", "");
	}

	static DialogParent Parent()
	{
		return Util.FindAndGetComponent<DialogParent>(SingleObject.getObject("DialogCamera").gameObject, "DialogParent");
	}

	static void Press(GameObject root, string button)
	{
		EventDelegate.Execute(Util.FindAndGetComponent<UIButton>(root, button).onClick);
	}

	static string Text(Component root, string label)
	{
		return Util.FindAndGetComponent<UILabel>(root.gameObject, label).text;
	}

	[Fact]
	public void ThePrayerDetailListsItsEpisodesWithItsHelpOpensTheUnlockDialogAndCloses()
	{
		// As PrayerMenuDialog starts it: one info for each evolution level the prayer has reached.
		SkitData data = new SkitData();
		PRPrayerInfo[] infos = { new PRPrayerInfo(data.GetMasterPrayerList(1), 0) };
		bool ended = false;
		PrayerDetailController controller = new PrayerDetailController();
		controller.Start(infos, 0, Parent(), null, () => ended = true);
		PRPrayerDetailDialog dialog = controller.prayerDetailDialog;
		Assert.True(RunUntil(() => Text(dialog, "param/tab_parent/info_episode/label_openrate") == "1/1", 300));
		Assert.Equal("祈り人1", Text(dialog, "param/baseparts/label_name"));
		NewHelpDialog help = Object.FindObjectsOfType<NewHelpDialog>().Single();
		Assert.Equal("HelpPrayerMemory(Clone)", help.name);

		// The listed episode's item, given a locked episode: its piece button opens the unlock dialog through the task.
		PRDetailSkitItem item = dialog.GetComponentsInChildren<PRDetailSkitItem>().Single(i => i.gameObject.activeInHierarchy);
		WebAPIData.EpisodeList locked = item.skitEpisodeInfo.master;
		locked.is_release = 0;
		locked.memory_piece_num = 1;
		item.SetSkitEpisodeInfo(new SkitEpisodeInfo(locked));
		Press(item.gameObject, "lock");
		PRPrayerEpisodeUnlockDialog unlock = Object.FindObjectsOfType<PRPrayerEpisodeUnlockDialog>().Single();
		Assert.Equal("出会いを解放", Text(unlock, "Term/releasable/label_episode"));
		Assert.False(Util.FindAndGetComponent<UIButton>(unlock.gameObject, "btn_unlock").isEnabled);
		Press(unlock.gameObject, "btn_back");
		PlayerLoop.Run(2);
		Assert.True(unlock == null);

		Press(dialog.gameObject, "btn/btn_return");
		PlayerLoop.Run(2);
		Assert.True(ended && dialog == null && help == null);
		Assert.Equal("", Errors());
	}

	[Fact]
	public void APyramidSkitShowsItsTitleUntilTouchedThenItsImageAccessoryAndEachBackground()
	{
		const string script = "phyramid\nloadprayer a 1 0\nsetbg b\ncreateimage a\nsetimage a a\ncreateaccessory m\nsetaccessory m none\nmessage a {\nはじめまして。\n}\n";
		SkitData data = new SkitData();
		SkitRoot root = SkitRoot.MakeSkitRoot(SkitRoot.GetScriptSkitType(script));
		Assert.Equal("SkitRootPyramid(Clone)", root.name);
		bool ready = false;
		root.Ready("出会い", script, new PRPrayerInfo(data.GetMasterPrayerList(1), 0), data.GetMasterPrayerList, () => ready = true);
		Assert.True(RunUntil(() => ready, 300));

		// SkitTask's order: the episode title first, hidden by a touch.
		root.ShowStart(null);
		SkitEpisodeTitleDialog title = Object.FindObjectsOfType<SkitEpisodeTitleDialog>().Single();
		Assert.Equal("出会い", Text(title, "LabelEpisodeName"));
		Assert.Equal("祈り人1", Text(title, "LabelPrayerName"));
		PlayerLoop.Run(2);
		// The touch lands on the topmost panel, the one DialogHideOnTouch put over the dialog (under it is the gray-out).
		title.GetComponentsInChildren<TouchColliderPanel>().OrderBy(p => p.GetComponent<UIPanel>().depth).Last().gameObject.SendMessage("OnClick");
		UILabel message = Util.FindAndGetComponent<UILabel>(root.gameObject, "SkitMessage/LabelMessage");
		Assert.True(RunUntil(() => message.text.Replace("\n", "") == "はじめまして。", 300));
		Assert.True(root.skitObjectParent.GetImage("a").prayerInfo.master.master_prayer_id == 1);
		Assert.NotNull(root.skitObjectParent.GetAccessory("m"));

		// The background ids the code names: nations by number (those of the master data), b(lack) and w(hite).
		foreach (string id in new[] { "1", "2", "3", "b", "w" })
		{
			root.skitBG.SetBG(id);
			Transform bg = root.skitBG.transform.GetChild(root.skitBG.transform.childCount - 1);
			Assert.NotNull(bg.GetComponent<UITexture>());
		}
		Assert.Equal("", Errors());
	}

	[Fact]
	public void TheRelationScreensEpisodeTextNationAndLockedBoxOpenFromItsData()
	{
		bool ready = false;
		PRRelationData relation = new PRRelationData();
		relation.Initialize(() => ready = true);
		Assert.True(RunUntil(() => ready, 300));

		// PrayerRelationController.OnSelectEpisodeBox, closed by its OK button.
		bool closed = false;
		PREpisodeTextDialog text = PREpisodeTextDialog.MakeDialog();
		text.Show(Parent(), relation.GetEpisodeText(1), relation.GetEpisodePrayer(1, 0), relation.GetEpisodePrayer(1, 1), () => closed = true);
		Assert.Equal(relation.GetEpisodeText(1), Util.FindAndGetComponent<UILabelKinsokuText>(text.gameObject, "LabelText").text);
		Press(text.gameObject, "ButtonOK");
		Assert.True(closed);

		// OnNationButton: the nation's picture at once (its text comes from the nation table), closed by its return button.
		PRNationDialog nation = PRNationDialog.MakeDialog();
		nation.Show(Parent(), 1);
		Assert.NotNull(Util.FindAndGetComponent<UITexture>(nation.gameObject, "bg_nation").mainTexture);
		Press(nation.gameObject, "btn_return");

		// A page's box point of an episode not complete (2: prayer 1 not evolved) puts up the locked box.
		PREpisodeBoxPoint point = new GameObject("point").AddComponent<PREpisodeBoxPoint>();
		typeof(PREpisodeBoxPoint).GetField("mEpisodeID", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(point, 2);
		point.UpdateEpisodeBox(relation, new PRNewFlag());
		Assert.Equal(point.transform, point.episodeBox.transform.parent);
		PlayerLoop.Run(2);
		Assert.True(text == null && nation == null);
		Assert.Equal("", Errors());
	}

	[Fact]
	public void EachScreensHelpOverlayShowsItsPageOnItsButtonAndHidesItOnATap()
	{
		// The names HomeStage, PrayerRelationController, PrayerDetailController, PrayerMenuDialog, WarriorListStage3 and
		// WarriorDetailSet pass.
		foreach (string name in new[] { "HelpShrine", "HelpChigiriShrine", "HelpPrayerRelation", "HelpPrayerMemory", "HelpPrayerDetail", "HelpWarriorList", "HelpWarriorDetail" })
		{
			NewHelpDialog help = NewHelpDialog.create(name);
			help.SetParamAndShow(Parent());
			GameObject page = Util.Find(help.gameObject, "UI/HelpContents/Page01"), cover = Util.Find(help.gameObject, "Base");
			Press(help.gameObject, "UI/HelpStartButton/btn_help");
			Assert.True(page.activeSelf && cover.activeSelf, name);
			Press(help.gameObject, "Base/bg_black");
			Assert.False(page.activeSelf || cover.activeSelf, name);
			help.EndDialog();
		}
		Assert.Equal("", Errors());
	}
}
