// Job 20, the story episodes: SkitData as PrayerDetailDialogTask and SkitTask use it (/episode/list, /episode/get),
// the script played on a SkitRoot (SkitDialog, as the map, home and quest dialogs play episodes): ADVScriptParser.Parse
// and the Job* steps to the end; /execute/episode/release with the user info, as PrayerDetailDialogTask sends it.
using Game;
using UnityEngine;
using Xunit;

public class EpisodeTests : MapTest
{
	SkitData data = new SkitData();
	bool ended;

	SkitRoot Play()
	{
		this.data.Initialize();
		string script = null;
		this.data.GetSkitScript(1, s => script = s);
		Assert.True(RunUntil(() => script != null, 300));
		SkitDialog dialog = SkitDialog.MakeSkitDialogFromScript(script);
		dialog.Show(Prirerex.Util.FindAndGetComponent<Prirerex.DialogParent>(SingleObject.getObject("DialogCamera").gameObject, "DialogParent"),
			script, this.data.GetMasterPrayerList, () => this.ended = true);
		return dialog.GetComponent<SkitRoot>();
	}

	static void Press(SkitRoot root, string button)
	{
		EventDelegate.Execute(Prirerex.Util.FindAndGetComponent<UIButton>(root.gameObject, button).onClick);
	}

	[Fact]
	public void AnEpisodeIsListedFetchedAndPlayedToItsEndThenReleased()
	{
		System.Collections.Generic.List<SkitEpisodeInfo> episodes = null;
		this.data.Initialize();
		this.data.GetPrayerSkitEpisodes(1, list => episodes = list);
		Assert.True(RunUntil(() => episodes != null, 300));
		Assert.Equal("出会い", Assert.Single(episodes).master.episode_name);

		SkitRoot root = Play();
		UILabel label = Prirerex.Util.FindAndGetComponent<UILabel>(root.gameObject, "SkitMessage/LabelMessage");
		// Each message types out, then waits for the next button; the wait step runs between them.
		// (the label wraps the text to its width)
		Assert.True(RunUntil(() => label.text.Replace("\n", "") == "はじめまして。", 300));
		Assert.Equal(1, root.loadPrayer["inori1"].master.master_prayer_id);
		Press(root, "SkitMessage/ButtonNext");
		Assert.True(RunUntil(() => label.text.Replace("\n", "") == "おわり。", 300));
		Assert.False(this.ended);
		Press(root, "SkitMessage/ButtonNext");
		Assert.True(RunUntil(() => this.ended, 30));

		bool released = false;
		UserData.userData.data.user_dokuro_gold = 0;
		WebAPI api = new WebAPI();
		api.ExecuteEpisodeRelease(1, 1);
		api.UserInfo();
		api.RequestAllEnd(() => { UserData.userData.SetUserData(WebAPI._UserInfoData); released = true; });
		Assert.True(RunUntil(() => released, 300));
		Assert.Equal(WebAPI._UserInfoData.user_dokuro_gold, UserData.userData.data.user_dokuro_gold);
	}

	[Fact]
	public void TheSkipButtonEndsTheEpisodeAtOnce()
	{
		SkitRoot root = Play();
		UILabel label = Prirerex.Util.FindAndGetComponent<UILabel>(root.gameObject, "SkitMessage/LabelMessage");
		Assert.True(RunUntil(() => label.text.Length > 0, 300));
		Press(root, "ButtonSkip");
		Assert.True(this.ended);
		PlayerLoop.Run(2);
		Assert.True(root == null);
	}

	[Fact]
	public void TheParserReadsCommandsAndTextBlocksAndSkipsCommentsAndBlankLines()
	{
		ADVScriptParser parser = new ADVScriptParser();
		Assert.True(parser.Parse("# title\r\n\r\nLoadPrayer a,1 0\r\nmessage a {\r\n line 1\r\nline 2\r\n}\r\nwait\r\n"));
		Assert.Equal(new[] { "loadprayer", "message", "wait" }, parser.commands.ConvertAll(c => c.name));
		Assert.Equal(new[] { "a", "1", "0" }, parser.commands[0].param);
		Assert.Equal(new[] { "a", " line 1\nline 2" }, parser.commands[1].param);
		Assert.Empty(parser.commands[2].param);
		Assert.Equal(SkitType.Prayer, SkitRoot.GetScriptSkitType("message a {\nx\n}"));
		Assert.Equal(SkitType.Pyramid, SkitRoot.GetScriptSkitType("phyramid 1"));
	}

	[Fact]
	public void ATextBlockWithoutItsCloseFailsTheWholeScript()
	{
		ADVScriptParser parser = new ADVScriptParser();
		Assert.False(parser.Parse("wait 1\nmessage a {\ntext"));
		Assert.Empty(parser.commands);
	}
}
