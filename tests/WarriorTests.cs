// Warriors: WarriorListStage3 on its scene's root (the list from /warrior/list, the sort kept in PlayerPrefs
// warrior_sort, heal through ItemUseDialog, one warrior's info and its sacrifice through WarriorDetailSet and
// SacrificeWarriorDialog).
using System.Linq;
using Game;
using Prirerex;
using UnityEngine;
using Xunit;
using static HomeTests;

public class WarriorTests : MapTest
{
	// The one label a shown CommonMessageDialog shows, which it then closes.
	internal static string Message()
	{
		CommonMessageDialog dialog = Shown<CommonMessageDialog>();
		string shown = dialog.transform.Find("common_text").GetComponentsInChildren<UILabel>().Single().name;
		Press(dialog.gameObject, "common_text/btn_ok");
		Assert.True(RunUntil(() => dialog == null, 60));
		return shown;
	}

	[Fact]
	public void TheListSortsAsKeptHealsAndSacrificesAWarrior()
	{
		// The second warrior is the strongest and hurt: full in 30 seconds.
		var rows = ServerRows("warrior_list");
		rows[1]["warrior_attack"] = 30;
		rows[2]["warrior_attack"] = 20;
		rows[1]["warrior_hp_max_term"] = GameData.DateToString(System.DateTime.Now.AddSeconds(30));
		PlayerPrefs.SetInt("warrior_sort", 4);

		// WarriorListTask3 asks for its scene, whose root the engine would load; the task takes the stage and runs its
		// WebLoad: the cards in the kept order, by attack.
		TaskRootNode tree = Root.Get().taskRootNode;
		tree.FindChild<LogoTask>().GetSibling<FadeTask>().SetCurrentTo(tree.FindChild<WarriorListTask3>());
		Assert.True(RunUntil(() => Application.requestedLevels.Contains("warriorlist3"), 120));
		WarriorListStage3 stage = SceneRoot<WarriorListStage3>("warriorlist3", "UI Effect/DialogParent:Prirerex.DialogParent", "UI Effect/ModalPanel", "UI Effect/UIEffectObject",
			"UI Main/title/btn_home:UIButton", "UI Main/title/btn_return:UIButton", "UI Main/PartySet/btn_partyset:UIButton", "UI Main/PartySet/btn_sort:UIButton",
			"UI Main/PartySet/WarriorsMax:UILabel", "UI Main/PartySet/Warriors:UIPanel", "UI Main/PartySet/Warriors:UIScrollView", "UI Main/PartySet/Warriors/grid:UIGrid",
			"UI Main/PartySet/Warriors/grid/ExpandWarriors/BG", "UI Main/WarriorsMove:TweenPosition", "UI Main/indicateLR/L", "UI Main/indicateLR/R",
			Card + "warrior/HP/gauge:UISprite", Card + "warrior/HP/name:UILabel", Card + "warrior/HPrecorver/def:UILabel", Card + "warrior/icon_warrior/charface:UITexture",
			Card + "warrior/Prayer/Prayer1/char_icon:UITexture", Card + "warrior/Prayer/Prayer2/char_icon:UITexture", Card + "warrior/Prayer/Prayer3/char_icon:UITexture",
			Card + "warrior/Prayer/Prayer4/char_icon:UITexture", Card + "warrior/warrior/name:UILabel", Card + "warrior/warrior/lv:UILabel", Card + "warrior/warrior/atk:UILabel",
			Card + "warrior/warrior/def:UILabel", Card + "iconReadyLogo", Card + "BG:UIButton", Card + "BG:UIButtonScale", Card + "indicate",
			Card + "WarriorImage/charaImage:UITexture", Card + "WarriorImage/silhouette", Card + "btn_warriorDetail");
		Assert.True(RunUntil(() => tree.currentTask is WarriorListTask3, 300));
		GameObject list = Util.Find(stage.gameObject, "UI Main/PartySet");
		GameObject grid = Util.Find(list, "Warriors/grid");
		System.Func<int, string> order = n => string.Join(" ", Enumerable.Range(1, n).Select(i => Text(grid, $"warrior_w_{i:D4}/warrior/warrior/name")));
		Assert.Equal("3/30", Text(list, "WarriorsMax"));
		Assert.Equal("戦士2 戦士3 ユバ", order(3));
		Assert.Equal(-4, PlayerPrefs.GetInt("warrior_sort", 0));

		// The hurt warrior's recovery: the skull gold button of the item dialog heals it, and the card shows it full.
		GameObject card = Util.Find(grid, "warrior_w_0001");
		Assert.NotEqual("100/100", Text(card, "warrior/HP/name"));
		Press(card, "warrior/HPrecorver");
		Press(Shown<ItemUseDialog>().gameObject, "itemuse_2dokurog/dokurog/btn_use");
		Assert.Equal("label_warrior_HPrecovery", Message());
		Assert.Equal("100/100", Text(card, "warrior/HP/name"));
		Assert.Equal(100, GameData.GetWarriorParam("w2").param.warrior_hp_now);
		Assert.Equal(90, UserData.userData.data.user_dokuro_gold);
		// A full warrior is refused before any item dialog.
		Press(card, "warrior/HPrecorver");
		Assert.Equal("label_warrior_HPmax", Message());
		Assert.Empty(Object.FindObjectsOfType<ItemUseDialog>());

		// The sort button's dialog, ascending: the order and the kept sort follow.
		Press(list, "btn_sort");
		SortFilter sort = Object.FindObjectsOfType<SortFilter>().Single();
		Click(sort, "sort/radiobtn_up");
		Click(sort, "btn_decide");
		Assert.Equal("ユバ 戦士3 戦士2", order(3));
		Assert.Equal(4, PlayerPrefs.GetInt("warrior_sort", 0));

		// The third warrior's detail (its /warrior/info), sacrificed after the party warning; the list loses it.
		Press(Util.Find(grid, "warrior_w_0002"), "btn_warriorDetail");
		WarriorDetailSet detail = Shown<WarriorDetailSet>();
		Assert.True(RunUntil(() => Text(detail.gameObject, "PartySet/param/label_name") == "戦士3", 300));
		Assert.NotNull(GameData.GetWarriorParam("w3").info);
		Press(detail.gameObject, "btn_sacrifice");
		Press(Shown<SacrificeWarriorDialog>().gameObject, "Button/ButtonApply");
		Press(Shown<SacrificeWarriorWarningDialog>().gameObject, "Warning/ButtonApply");
		GameObject scene = null;
		Assert.True(RunUntil(() => (scene = GameObject.Find("HomeBackgrounds_Sacrifice")) != null, 600));
		for (int i = 0; i < 3; i++)
			Util.Find(scene, "DummyCollider").SendMessage("OnClick");
		SacrificeWarriorResultDialog result = Shown<SacrificeWarriorResultDialog>();
		Assert.Equal(WebAPI._ExecuteWarriorSacrificeData.warrior_type_level.ToString(), Text(result.gameObject, "WarriorLevel/ResultLv"));
		Press(result.gameObject, "ButtonOK");
		Assert.True(RunUntil(() => detail == null, 120));
		Assert.Equal("2/30", Text(list, "WarriorsMax"));
		// The list is made again at the kept sort's kind, whose direction InitFilterSort sets back to descending.
		Assert.Equal("戦士2 ユバ", order(2));
		Assert.Null(GameData.GetWarriorParam("w3"));
		NoErrors();
	}

	const string Card = "UI Main/PartySet/Warriors/grid/Warrior1/";
}
