// The prefab views of the story episodes and the screens around them (Help/, PrayerRelation/, Data/SkitBG/), each opened through its
// own class as the program opens it: a pyramid SkitRoot with its backgrounds, the relation screen's dialogs and locked
// box, and the help overlays of the screens. (PrayerDetailController, its unlock dialog and a skit's title, images and
// messages: EpisodeTests.)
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

	[Fact]
	public void APyramidSkitRootShowsEachBackground()
	{
		// (its title, images and messages play as in EpisodeTests, through SkitTask)
		const string script = "phyramid\nsetbg b\n";
		SkitData data = new SkitData();
		SkitRoot root = SkitRoot.MakeSkitRoot(SkitRoot.GetScriptSkitType(script));
		Assert.Equal("SkitRootPyramid(Clone)", root.name);
		bool ready = false;
		root.Ready("出会い", script, new PRPrayerInfo(data.GetMasterPrayerList(1), 0), data.GetMasterPrayerList, () => ready = true);
		Assert.True(RunUntil(() => ready, 300));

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
