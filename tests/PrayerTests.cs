// Prayers: PrayerListStage2 on its scene's root, as PrayerListTask2 takes it, and a tap on the list's first
// prayer, whose PrayerMenuDialog locks it (its release is then refused), evolves it (PrayerEvolutionDialog,
// EvolutionPrayerDialog), fills its seeds and levels it up with uru (PrayerUruinjectionDialog), raises its level limit
// (ItemUseDialog, LimitbreakPrayerDialog) and releases it (PrayerSacrificeDialog), the list emptying its cell.
using System.Linq;
using Game;
using Prirerex;
using UnityEngine;
using Xunit;
using static WarriorTests;

public class PrayerTests : MapTest
{
	const string Cell = "UI Main/prayer/grid/prayer/";

	[Fact]
	public void TheListsPrayerIsLockedEvolvedSeededLevelledUpLimitBrokenAndReleasedThroughItsMenu()
	{
		// The user has the uru of the third prayer's kind and a limit break ticket, which the seeds' refresh of the
		// user's info brings in.
		var info = server.FindUser(WebAPI.user_unique_name).info;
		info["user_uru3"] = 1000;
		info["user_ticket6"] = 1;

		TaskRootNode tree = Root.Get().taskRootNode;
		tree.FindChild<LogoTask>().GetSibling<FadeTask>().SetCurrentTo(tree.FindChild<PrayerListTask2>());
		Assert.True(RunUntil(() => Application.requestedLevels.Contains("prayerlist3"), 120));
		PrayerListStage2 stage = SceneRoot<PrayerListStage2>("prayerlist3", "UI Effect/DialogParent:Prirerex.DialogParent", "UI Effect/ModalPanel", "UI Effect/UIEffectObject",
			"UI Main/title/btn_home:UIButton", "UI Main/title/btn_return:UIButton", "UI Main/title/deco", "UI Main/title/btn_PrayerCollection:UIButton",
			"UI Main/prayerlist", "UI Main/prayer:UIPanel", "UI Main/prayer:UIScrollView", "UI Main/prayer/grid:UIGrid", "UI Main/prayerMax:UILabel", "UI Main/prayerMax/message",
			"UI Main/sortfilter/btn_filter:UIButton", "UI Main/sortfilter/btn_sort:UIButton", "UI Main/PrayersMove:TweenPosition",
			Cell + "AttackPartyMemberIcon", Cell + "PartyMemberIcon", Cell + "PregnantIcon/label", Cell + "unlock/btn_unlock", Cell + "unlock/label:UILabel",
			Cell + "char_icon:UITexture", Cell + "char_icon:UnityEngine.BoxCollider", Cell + "seed/seed/seed01:UISprite", Cell + "seed/seed/seed01/effect",
			Cell + "seed/seed/seed02:UISprite", Cell + "seed/seed/seed02/effect", Cell + "seed/seed/seed03:UISprite", Cell + "seed/seed/seed03/effect",
			Cell + "seed/seed/seed04:UISprite", Cell + "seed/seed/seed04/effect", Cell + "seed/seed/seed05:UISprite", Cell + "seed/seed/seed05/effect",
			Cell + "Label_before", Cell + "SortParam/label:UILabel");
		Assert.True(RunUntil(() => tree.currentTask is PrayerListTask2, 300));
		GameObject main = Util.Find(stage.gameObject, "UI Main");
		Assert.Equal("[ffffff]3[ffffff]/100", Text(main, "prayerMax"));

		// The grid's tap on the newest prayer (ViewGrid.OnPress picks the cell under the pointer, then OnMenu).
		GameData.PrayerParam prayer = GameData.GetPrayerParam("p3");
		Util.Find(main, "prayer/grid").SendMessage("OnMenu", prayer);
		PrayerMenuDialog menu = Shown<PrayerMenuDialog>();
		Assert.True(RunUntil(() => Util.Find(menu.gameObject, "dialog").activeSelf, 300));
		Assert.Equal("祈り人3", Text(menu.gameObject, "dialog/label_name"));

		// Locked, it may not be released.
		Press(menu.gameObject, "dialog/protect/off/icon");
		Assert.True(RunUntil(() => Util.Find(menu.gameObject, "dialog/protect/on").activeSelf, 300));
		Assert.False(Util.FindAndGetComponent<UIButton>(menu.gameObject, "prayermenu/btn_sacrifice").isEnabled);
		Press(menu.gameObject, "dialog/protect/on/icon");
		Assert.True(RunUntil(() => Util.FindAndGetComponent<UIButton>(menu.gameObject, "prayermenu/btn_sacrifice").isEnabled, 300));

		// The evolution, confirmed, and its result (the menu's evolve button is for a prayer with upto_evolution set,
		// whose confirmation view has only an OK button: the menu's own PrayerEvolution, as its button calls it).
		menu.PrayerEvolution(prayer);
		Press(Shown<PrayerEvolutionDialog>().gameObject, "prayer_evolution/btn_evolution");
		EvolutionPrayerDialog evolved = Shown<EvolutionPrayerDialog>();
		PlayerLoop.Run(60);	// its voice text comes in
		Press(evolved.gameObject, "Button/OKButton");
		Assert.Equal(1, prayer.param.prayer_evolution_level);

		// The seeds, for skull gold; the user's info comes back with them.
		Press(menu.gameObject, "prayermenu/btn_seed");
		Press(Shown<ItemUseDialog>().gameObject, "itemuse_2dokurog/dokurog/btn_use");
		Assert.Equal("label_prayer_seedrecorvery", Message());
		Assert.Equal(3, prayer.param.life_seed.Length);

		// One level for uru.
		Press(menu.gameObject, "prayermenu/btn_uru");
		PrayerUruinjectionDialog uru = Shown<PrayerUruinjectionDialog>();
		Press(uru.gameObject, "prayer_uruinjection/btn/btn_injection");
		Assert.True(RunUntil(() => Text(menu.gameObject, "dialog/label_level") == "2", 300));
		Press(uru.gameObject, "prayer_uruinjection/btn/btn_return");

		// The level limit, for the ticket.
		Press(menu.gameObject, "prayermenu/btn_limitbreak");
		Press(Shown<ItemUseDialog>().gameObject, "itemuse_3item/item/btn_use");
		LimitbreakPrayerDialog limit = Shown<LimitbreakPrayerDialog>();
		Assert.Equal("25", Text(limit.gameObject, "PrayerMessage/Lv_After"));
		Press(limit.gameObject, "Button/OKButton");

		// The release: the menu closes and the list's cell is empty.
		Press(menu.gameObject, "prayermenu/btn_sacrifice");
		PrayerSacrificeDialog sacrifice = Shown<PrayerSacrificeDialog>();
		Press(sacrifice.gameObject, "prayer_sacrifice/btn/btn_carryout");
		Assert.True(RunUntil(() => Util.Find(sacrifice.gameObject, "prayer_sacrifice_result").activeSelf, 300));
		Press(sacrifice.gameObject, "prayer_sacrifice_result/btn/btn_ok");
		Assert.True(RunUntil(() => menu == null, 120));
		Assert.DoesNotContain(UserData.userData.prayerList, p => p.user_prayers_id == "p3");
		Assert.Equal("[ffffff]2[ffffff]/100", Text(main, "prayerMax"));
		NoErrors();
	}
}
