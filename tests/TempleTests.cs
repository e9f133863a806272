// The temple level-up: the home's pyramid menu opens HomeStage.PyramidDialog, whose evolution background offers
// the level-up when the skulls cover pyramid_level_next; its confirmation sends /execute/pyramid/levelup with the refresh
// calls and the home takes the new user data in; the menu's achievement list replays a temple episode (/pyramid/episode).
// The engine's animation events of the background are sent as the animator would send them.
using System.Linq;
using System.Reflection;
using Game;
using Prirerex;
using UnityEngine;
using Xunit;

public class TempleTests : MapTest
{
	// The home scene's root as the engine's scene load brings it: what the pyramid menu, the level-up and the present
	// box's refresh look up (the home's labels and float, the pyramid eye, the talk, the dialog layers) and the background.
	internal static HomeStage Home()
	{
		string main = "UI Main/HomeUI_Main/", uru = "UI Main/HomeUI_Chigiri/info/info_uru/", kioku = "UI Main/HomeUI_Chigiri/info_kioku/";
		var children = new[] { main + "banner", main + "info_pyramidlv/Label_lv:UILabel", main + "info_dokuro/Label_cnt:UILabel",
			main + "info_dokurogold/Label_cnt:UILabel", "UI Effect/DialogParent:Prirerex.DialogParent", "UI Effect/ModalPanel", "UI Effect/UIEffectObject", "L3_Pyramid/PyramidEye",
			"banner", "UI Main/HomeUI_Chigiri/collider", "UI Main/HomeUI_Main:UnityEngine.Animator", "UI Main/HomeUI_Chigiri:UnityEngine.Animator" }
			.Concat(Enumerable.Range(2, 6).Select(h => main + "EyeCollider/height" + h))
			// The buttons that HomeStage.Initialize binds.
			.Concat(new[] { "btn_gotochigiri", "btn_quest", "btn_pyramid", "btn_gacha", "btn_shop", "btn_menu" }.Select(b => main + "button/" + b + ":UIButton"))
			.Concat(new[] { "btn_warrior_details", "btn_warrior_list", "btn_chigiri", "btn_inori_list", "btn_inori_details", "btn_back" }.Select(b => "UI Main/HomeUI_Chigiri/button/" + b + ":UIButton"))
			.Concat(new[] { "u01heaven", "u02wind", "u03fire", "u04water" }.Select(u => uru + u + "/Label_cnt:UILabel"))
			.Concat(new[] { "k01glassland", "k02forest", "k03canyon", "k04island", "k05highmountain", "k06cave" }.Select(k => kioku + k + "/Label_cnt:UILabel"))
			// The float's seven slots, each with its seven icons and its badge.
			.Concat(Enumerable.Range(1, 7).SelectMany(i => new[] { main + "float/float/float" + i + ":UIButton", main + "float/float/float" + i + "/move/badge/Label_cnt:UILabel" }
				.Concat(new[] { "base_s", "base_m", "base_l" }.Select(b => main + "float/float/float" + i + "/move/badge/" + b))
				.Concat(Enumerable.Range(1, 7).Select(j => main + "float/float/float" + i + "/move/float" + j))));
		HomeStage stage = SceneRoot<HomeStage>("Home", children.ToArray());
		Conversation talk = Conversation.create();
		talk.name = "conversation";
		talk.transform.parent = new GameObject("UI Main").transform;
		talk.transform.parent.parent = stage.transform.Find("UI Main");
		GameObject bg = Util.ResourceInstantiate<GameObject>("Scene/HomeBackgrounds/HomeBackgrounds_HomeBG");
		bg.name = "HomeBackgrounds_HomeBG";
		bg.transform.parent = new GameObject("HomeBG").transform;
		bg.transform.parent.parent = stage.transform;
		return stage;
	}

	/// <summary>The home scene's root, loaded by HomeStage.WebLoad (the home's batch and the friend assets).</summary>
	internal static HomeStage LoadHome()
	{
		HomeStage stage = Home();
		bool done = false;
		stage.WebLoad(() => done = true);
		Assert.True(RunUntil(() => done, 3000), "WebLoad");
		return stage;
	}

	// The pyramid menu's dedication button, up to the confirmation that the evolution background's first step brings.
	static (HomeBackgrounds, DedicateDialog) Dedicate(HomeStage stage)
	{
		typeof(HomeStage).GetMethod("InitPyramidMenu", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(stage, null);
		GameObject menu = GameObject.Find("home_submenu(Clone)");
		Assert.False(menu.transform.Find("pyramid/btn1").gameObject.activeSelf);
		Press(menu, "pyramid/btn3/sacrifice");
		HomeBackgrounds evolution = Object.FindObjectsOfType<HomeBackgrounds>().Last();
		Util.FindAndGetComponent<AnimEvent>(evolution.gameObject, "AnimController").AnimEventRecv("DedicateStep1");
		PyramidBalloonDialog balloon = Object.FindObjectsOfType<PyramidBalloonDialog>().Single();
		balloon.GetComponent<UIEventListener>().onClick(balloon.gameObject);
		return (evolution, Shown<DedicateDialog>());
	}

	[Fact]
	public void TheDedicationRaisesTheTempleAndTheHomeShowsTheNewLimits()
	{
		HomeStage stage = Home();
		UserData user = UserData.userData;
		WebAPIResponse.UserInfoData before = user.data.Clone();
		(HomeBackgrounds evolution, DedicateDialog confirm) = Dedicate(stage);
		GameObject dialog = confirm.gameObject;
		Assert.Equal(before.pyramid_level_next.ToString(), Text(dialog, "dedicate_confirm/info/icon/dokurocount"));
		Assert.Equal((before.pyramid_level + 1).ToString(), Text(dialog, "dedicate_confirm/info/message/confilm/lv_next"));
		Assert.False(dialog.transform.Find("dedicate_confirm/info/message/shortage").gameObject.activeSelf);
		Press(dialog, "dedicate_confirm/button/btn_ok");

		// The batch's answer is taken in and the count starts from the level before the raise.
		Assert.True(RunUntil(() => user.data.pyramid_level == before.pyramid_level + 1, 300));
		Assert.Equal(before.user_dokuro - before.pyramid_level_next, user.data.user_dokuro);
		Assert.Equal(before.pyramid_level.ToString(), Text(evolution.gameObject, "HomeBGUIRoot/HomeBGUI/DedicateInfo/Info/info_pyraamidlv/Label_lv"));
		// Level 2 is a new stage of the temple: the dedication ends in the evolution, then its completion.
		AnimEvent anim = Util.FindAndGetComponent<AnimEvent>(evolution.gameObject, "AnimController");
		anim.AnimEventRecv("DedicateEnd");
		Assert.Empty(Object.FindObjectsOfType<DedicateDialog>().Where(d => d.gameObject.activeSelf));
		anim.AnimEventRecv("EvolutionEnd");
		GameObject complete = Shown<DedicateDialog>().gameObject;
		Assert.False(complete.transform.Find("dedicate_confirm").gameObject.activeSelf);
		Assert.Equal("神様Lv.が2になりました。", Text(complete, "dedicate_complete/info/message/confilm/now_lv_text"));
		Press(complete, "dedicate_complete/button/btn_ok");

		// The home shows the new level and skulls, and the summary the limits that rose.
		Assert.Equal("2", Text(stage.gameObject, "UI Main/HomeUI_Main/info_pyramidlv/Label_lv"));
		Assert.Equal(user.data.user_dokuro.ToString(), Text(stage.gameObject, "UI Main/HomeUI_Main/info_dokuro/Label_cnt"));
		CommonMessageDialog summary = Shown<CommonMessageDialog>();
		string text = summary.GetComponentsInChildren<UILabel>().Single(l => l.text.StartsWith("戦士の体力")).text;
		Assert.Contains(string.Format("戦士最大数が増えました {0}→{1}", before.user_warrior_max + user.data.user_warrior_charge_add, user.data.user_warrior_max + user.data.user_warrior_charge_add), text);
		Assert.Contains("授かり人最大数が増えました", text);
		Assert.True(RunUntil(() => evolution == null, 30));
		NoErrors();
	}

	[Fact]
	public void TheSkullsThatDoNotCoverTheNextLevelLeaveTheConfirmationShut()
	{
		HomeStage stage = Home();
		UserData user = UserData.userData;
		user.data.user_dokuro = user.data.pyramid_level_next - 1;
		(HomeBackgrounds evolution, DedicateDialog confirm) = Dedicate(stage);
		Assert.True(confirm.transform.Find("dedicate_confirm/info/message/shortage").gameObject.activeSelf);
		Assert.False(Util.FindAndGetComponent<UIButton>(confirm.gameObject, "dedicate_confirm/button/btn_ok").isEnabled);
		// Quitting ends the evolution: its background goes and the home takes the float back.
		Press(confirm.gameObject, "dedicate_confirm/button/btn_quit");
		Assert.True(RunUntil(() => evolution == null, 30));
		Assert.Equal(1, user.data.pyramid_level);
		NoErrors();
	}

	[Fact]
	public void TheMenusAchievementListReplaysATempleEpisode()
	{
		HomeStage stage = Home();
		typeof(HomeStage).GetMethod("InitPyramidMenu", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(stage, null);
		Press(GameObject.Find("home_submenu(Clone)"), "pyramid/btn5/achievement");
		AchievementList list = Shown<AchievementList>();
		// The first tab lists the achievements under way; the second the reached and taken ones.
		System.Func<int> rows = () => list.GetComponentsInChildren<AchievementList.PressCheck>().Count(c => c.gameObject.activeInHierarchy);
		Assert.Equal(WebAPI._AchievementListData.achievement_list.Count(a => a.status == 1), rows());
		Press(list.gameObject, "FG/List/Tab2");
		Assert.Equal(WebAPI._AchievementListData.achievement_list.Count(a => a.status > 1), rows());
		// A reached achievement of the temple has its episode's play button.
		Press(list.GetComponentsInChildren<UIButton>().Single(b => b.name == "btn_play" && b.gameObject.activeInHierarchy).gameObject, "");
		Assert.True(RunUntil(() => Object.FindObjectsOfType<SkitDialog>().Length == 1, 300));
		Assert.Equal("はじめての祈りが届いた。", WebAPI._PyramidEpisodeData.episode_text);
		Press(list.gameObject, "title/btn_return");
		NoErrors();
	}
}
