// The story episodes: PrayerDetailController with its PrayerDetailDialogTask (/episode/list), an episode played
// through SkitTask from the skit scene's root (/episode/get -> SkitRoot -> ADVScriptParser.Parse -> the Job* steps), a
// locked one refused or released through PRPrayerEpisodeUnlockDialog and ItemUseDialog (/execute/episode/release);
// PrologueTask from its scene's root to HomeTask.
using System.Linq;
using Game;
using Prirerex;
using UnityEngine;
using Xunit;

public class EpisodeTests : MapTest
{
	readonly PrayerDetailController controller;
	// The screen the detail opens over, hidden while a skit plays.
	readonly GameObject screen;
	bool ended;

	public EpisodeTests()
	{
		this.controller = new PrayerDetailController();
		this.screen = new GameObject("PrayerMenu");
	}

	/// <summary>What was logged as an error, less WebAPI's lookup of its wait dialog and the scene request that
	/// AssetResourceSceneLoader cannot make under the Resources mapping (the test loads the scene's root itself).</summary>
	string Errors()
	{
		return this.errors.ToString().Replace("[Error] みつからない path:Dialog parent:/DialogCamera\n", "").Replace("[Error] AssetResourceSceneLoader 未対応\n", "");
	}

	/// <summary>The prayer detail as PrayerMenuDialog opens it (one info per evolution level reached, its screen's
	/// root), once its task has listed the episodes.</summary>
	PRPrayerDetailDialog Open()
	{
		DialogParent parent = Util.FindAndGetComponent<DialogParent>(SingleObject.getObject("DialogCamera").gameObject, "DialogParent");
		this.controller.Start(new[] { new PRPrayerInfo(this.controller.skitData.GetMasterPrayerList(1), 0) }, 0, parent, this.screen, () => this.ended = true);
		PRPrayerDetailDialog dialog = this.controller.prayerDetailDialog;
		Assert.True(RunUntil(() => Text(dialog, "param/tab_parent/info_episode/label_openrate") == "1/3", 300));
		return dialog;
	}

	static PRDetailSkitItem Item(PRPrayerDetailDialog dialog, string name)
	{
		return dialog.GetComponentsInChildren<PRDetailSkitItem>().Single(i => i.gameObject.activeInHierarchy && i.skitEpisodeInfo.master.episode_name == name);
	}

	/// <summary>The skit scene's root as the engine loads it once SkitTask asks for it: SkitUI over its SkitRootPrayer.</summary>
	static SkitRoot SkitScene()
	{
		Assert.True(RunUntil(() => AssetResourceSceneLoader.GetCurrent()?.sceneAssetPath == "/Archive/Data/PrayerRelation/Skit", 300), "skit scene asked");
		GameObject scene = new GameObject("Skit");
		GameObject root = Util.ResourceInstantiate<GameObject>("PrayerRelation/SkitRootPrayer");
		root.name = "SkitRootPrayer";
		root.transform.parent = scene.transform;
		scene.AddComponent<SkitUI>();
		return root.GetComponent<SkitRoot>();
	}

	[Fact]
	public void AnEpisodeOfThePrayerDetailPlaysThroughTheSkitTaskToItsEndAndTheDetailCloses()
	{
		PRPrayerDetailDialog dialog = Open();
		Assert.Equal("祈り人1", Text(dialog, "param/baseparts/label_name"));
		NewHelpDialog help = Object.FindObjectsOfType<NewHelpDialog>().Single();
		Assert.Equal("HelpPrayerMemory(Clone)", help.name);

		Press(Item(dialog, "出会い"), "unlock");
		SkitRoot root = SkitScene();
		// The episode's title first, hidden by a touch (on the topmost panel, the one DialogHideOnTouch put over it).
		SkitEpisodeTitleDialog title = null;
		Assert.True(RunUntil(() => (title = Object.FindObjectsOfType<SkitEpisodeTitleDialog>().FirstOrDefault()) != null, 600), "title");
		Assert.Equal("出会い", Text(title, "LabelEpisodeName"));
		Assert.Equal("祈り人1", Text(title, "LabelPrayerName"));
		Assert.False(this.screen.activeSelf);
		PlayerLoop.Run(2);
		title.GetComponentsInChildren<TouchColliderPanel>().OrderBy(p => p.GetComponent<UIPanel>().depth).Last().gameObject.SendMessage("OnClick");

		// The script's steps: the prayer's image and an accessory, then each message types out and waits for the
		// next button (the label wraps the text to its width), the wait step between them.
		UILabel label = Util.FindAndGetComponent<UILabel>(root.gameObject, "SkitMessage/LabelMessage");
		Assert.True(RunUntil(() => label.text.Replace("\n", "") == "はじめまして。", 300));
		Assert.Equal(1, root.skitObjectParent.GetImage("inori1").prayerInfo.master.master_prayer_id);
		Assert.NotNull(root.skitObjectParent.GetAccessory("m"));
		Press(root, "SkitMessage/ButtonNext");
		Assert.True(RunUntil(() => label.text.Replace("\n", "") == "おわり。", 300));
		Press(root, "SkitMessage/ButtonNext");
		// Back to the detail: the skit scene gone, the screen under it shown again.
		Assert.True(RunUntil(() => root == null && this.screen.activeSelf, 300));

		Press(dialog, "btn/btn_return");
		PlayerLoop.Run(2);
		Assert.True(this.ended && dialog == null && help == null);
		Assert.Equal("", Errors());
	}

	[Fact]
	public void ALockedEpisodeIsRefusedWithoutItsPiecesAndReleasedForGoldThenPlayed()
	{
		WebAPIData.EpisodeList released = null;
		this.controller.onReleaseEpisode += e => released = e;
		PRPrayerDetailDialog dialog = Open();

		// One piece needed, none held: the unlock button is off, and pressed it says so.
		Press(Item(dialog, "約束"), "lock");
		PRPrayerEpisodeUnlockDialog unlock = Object.FindObjectsOfType<PRPrayerEpisodeUnlockDialog>().Single();
		Assert.Equal("約束を解放", Text(unlock, "Term/releasable/label_episode"));
		Assert.False(Util.FindAndGetComponent<UIButton>(unlock.gameObject, "btn_unlock").isEnabled);
		Press(unlock, "btn_unlock");
		Assert.StartsWith("解放に必要なキオクが足りません。", Object.FindObjectsOfType<MessageDialog>().Single().text);
		Press(unlock, "btn_back");
		PlayerLoop.Run(2);
		Assert.True(unlock == null && Object.FindObjectsOfType<MessageDialog>().Length == 0);

		// A gold price: ItemUseDialog's gold panel, then the release with the user info.
		Press(Item(dialog, "秘密"), "lock");
		Press(Object.FindObjectsOfType<PRPrayerEpisodeUnlockDialog>().Single(), "btn_unlock");
		ItemUseDialog use = Object.FindObjectsOfType<ItemUseDialog>().Single();
		Assert.Equal("10", Text(use, "itemuse_2dokurog/dokurog/icon/base/cnt"));
		Press(use, "itemuse_2dokurog/dokurog/btn_use");
		Assert.True(RunUntil(() => released != null, 300), "released");
		Assert.Equal(3, released.master_prayer_episode_id);
		Assert.Equal(90, WebAPI._ExecuteEpisodeReleaseData.user_dokuro_gold);
		Assert.Same(WebAPI._UserInfoData, UserData.userData.data);
		Assert.Empty(Object.FindObjectsOfType<PRPrayerEpisodeUnlockDialog>());

		// The released episode plays at once; its skip button goes back to the detail.
		SkitRoot root = SkitScene();
		Assert.True(RunUntil(() => Object.FindObjectsOfType<SkitEpisodeTitleDialog>().Length > 0, 600), "title");
		Press(root, "ButtonSkip");
		Assert.True(RunUntil(() => root == null && this.screen.activeSelf, 300));
		Assert.Equal("", Errors());
	}

	[Fact]
	public void ThePrologueScenePlaysItsStoryThenGoesHome()
	{
		// As TitleTask moves to it when the title's prologue button was pressed.
		TaskRootNode tree = Root.Get().taskRootNode;
		tree.FindChild<LogoTask>().GetSibling<FadeTask>().SetCurrentTo(tree.FindChild<PrologueTask>());
		Assert.True(RunUntil(() => Application.requestedLevels.Contains("prologue"), 120), "prologue asked");
		PrologueStage stage = SceneRoot<PrologueStage>("prologue", "UIMainObject:UIEventListener", "UI Main/bg", "UI Main/eye",
			"UI Main/story_area/story:TweenPosition", "UI Main/anim1_eye:TweenColor", "UI Main/anim2_eye:TweenPosition",
			"UI Main/anim2_eye:TweenScale", "UI Main/anim2_black:TweenAlpha");
		// The tweens the stage starts itself wait in the scene.
		GameObject eye = Util.Find(stage.gameObject, "UI Main/anim1_eye"), story = Util.Find(stage.gameObject, "UI Main/story_area");
		eye.GetComponent<TweenColor>().enabled = false;
		Util.Find(stage.gameObject, "UI Main/anim2_black").GetComponent<TweenAlpha>().enabled = false;
		Assert.True(eye.activeSelf && !story.activeSelf);

		// The eye opens, then the story scrolls; its end leads home.
		Assert.True(RunUntil(() => story.activeSelf, 300), "story");
		Assert.False(eye.activeSelf);
		bool ended = false;
		stage.onTown += () => ended = true;
		Assert.True(RunUntil(() => ended, 900), "story end");
		// A hold from the story's end on, which the gone scene never releases, leaves the game at its normal pace.
		Util.Find(stage.gameObject, "UIMainObject").SendMessage("OnPress", true);
		Assert.Equal(20f, Time.timeScale);
		Assert.True(RunUntil(() => Application.requestedLevels.Contains("homemain"), 600), "home asked");
		Assert.IsType<HomeTask>(tree.taskTransitionInfo.nextCurrent);
		Assert.True(RunUntil(() => stage == null, 600), "prologue gone");
		Assert.Equal(1f, Time.timeScale);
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
