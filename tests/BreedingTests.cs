// Breeding and childbirth, through the stages on their scenes' roots: ChigiriStage's pairing (a warrior picked
// in WarriorSelectDialog, the default prayer, /execute/sharebed, the ShareBed dialog, the result) and its room-full
// refusal; GravidaListStage2.WebLoad and BirthChild, its roster-full refusal and the birth (/execute/childbearing, the
// WarriorBorn dialogs) that brings a new warrior. (The item that refills the seeds is tested with the prayers.)
using System.Collections.Generic;
using System.Linq;
using Game;
using Prirerex;
using UnityEngine;
using Xunit;

public class BreedingTests : MapTest
{
	static readonly string[] uru = { "uru1-1", "uru1-2", "uru2-1", "uru2-2", "uru3-1", "uru3-2" };

	// The breeding scene's root with what ChigiriStage.WebLoad and the pairing look up.
	static ChigiriStage Chigiri()
	{
		var children = new List<string> { "UI Main/title/btn_home:UIButton", "UI Main/title/btn_return:UIButton", "UI Main/title/btn_togravida:UIButton",
			"UI Main/Button:UIButton", "UI Main/btn_selectprayer:UIButton", "UI Effect/DialogParent:Prirerex.DialogParent",
			"UI Effect/chigiri_result/home_bg", "UI Effect/chigiri_result/btn_tosherebed:UIButton", "UI Effect/chigiri_result/btn_togravida:UIButton",
			"UI Main/warrior/mutation", "UI Main/warrior/caption_slot:UISprite", "UI Main/warrior/caption_atr:UISprite", "UI Main/warrior/caption_job:UISprite",
			"UI Main/warrior/btn_selectwarrior:UIButton", "UI Main/warrior/noselect_warrior",
			"UI Main/prayer/caption_nation:UISprite", "UI Main/prayer/seed10/label_job:UILabel", "UI Main/prayer/PrayerZero", "UI Main/prayer/noselect_prayer" };
		foreach (string side in new[] { "UI Main/warrior/", "UI Main/prayer/" })
		{
			children.AddRange(new[] { "char:UITexture", "label_name:UILabel", "label_level:UILabel", "label_job:UILabel", "uru", "param" }.Select(n => side + n));
			children.AddRange(uru.SelectMany(u => new[] { side + u + "/effect", side + u + ":UISprite" }));
		}
		children.AddRange(Enumerable.Range(1, 5).SelectMany(i => new[] { $"UI Main/prayer/seed5/Sprite{i}/effect", $"UI Main/prayer/seed5/Sprite{i}:UISprite" }));
		ChigiriStage stage = SceneRoot<ChigiriStage>("ChigiriChoices", children.ToArray());
		bool loaded = false;
		stage.WebLoad(() => loaded = true);
		Assert.True(RunUntil(() => loaded, 300));
		return stage;
	}

	// The pregnancy list scene's root with what GravidaListStage2.WebLoad and BirthChild look up; its list's card.
	static GravidaListStage2 Gravida()
	{
		const string list = "UI Main/list_gravidalist/gravida_list";
		string[] card = { "btn_jitan:UIButton", "btn_warriorget:UIButton", "parameter/before/timer:UILabel", "parameter/after", "gravidamenu", "bg",
			"character/warrior", "character/lightball", "character/image_s/prayer:UITexture", "character/prayer/char/image_s" };
		GravidaListStage2 stage = SceneRoot<GravidaListStage2>("Gravidalist", card.Select(c => list + "/grid/card/" + c).Concat(new[] {
			list + ":UIPanel", list + ":UIScrollView", list + "/grid:UIGrid", "UI Main/title/btn_home:UIButton", "UI Main/title/btn_return:UIButton",
			"UI Main/title/deco", "UI Main/pregnantMax:UILabel", "UI Main/btn_expand:UIButton", "UI Main/nogravida", "UI Effect/ModalPanel",
			"UI Effect/DialogParent:Prirerex.DialogParent", "BGscreen" }).ToArray());
		bool loaded = false;
		stage.WebLoad(() => loaded = true);
		Assert.True(RunUntil(() => loaded, 300));
		return stage;
	}

	[Fact]
	public void PairingThenBirthBringsANewWarriorUnlessTheRoomOrTheRosterIsFull()
	{
		// The user's w2 has no attribute (only such a warrior may breed) and p2 and p3 have bloomed, as the home loads them.
		ServerRows("warrior_list")[1]["warrior_attribute"] = 0;
		foreach (int i in new[] { 1, 2 })
			ServerRows("prayer_list")[i]["prayer_evolution_level"] = 1;
		TempleTests.LoadHome();

		// ChigiriStage: the warrior is picked in WarriorSelectDialog, where only w2 may be picked; a bloomed prayer with a seed is chosen.
		ChigiriStage chigiri = Chigiri();
		Press(chigiri, "UI Main/warrior/btn_selectwarrior");
		WarriorSelectDialog select = Shown<WarriorSelectDialog>();
		UIGrid grid = Util.FindAndGetComponent<UIGrid>(select.gameObject, "list/warrior_list/grid");
		Assert.True(RunUntil(() => grid.transform.childCount == 3, 300));
		var pickable = grid.GetChildList().Select(t => t.Find("char/image_s").GetComponent<WarriorSelectDialog.DragCheck>()).Where(d => d != null).ToList();
		pickable.Single().SendMessage("OnPress", false);
		GameData.WarriorParam father = GameData.GetWarriorParam("w2");
		Assert.True(RunUntil(() => Text(chigiri, "UI Main/warrior/label_name") == father.param.warrior_name, 300));
		string motherName = Text(chigiri, "UI Main/prayer/label_name");
		GameData.PrayerParam mother = GameData.prayerParam.Single(p => p.master.prayer_name == motherName);
		Assert.Equal(1, mother.param.prayer_evolution_level);

		// The pairing: the ShareBed dialog with the warrior's genes, then the result; the prayer's seed is used.
		Press(chigiri, "UI Main/Button");
		ShareBedDialog bed = Shown<ShareBedDialog>();
		Assert.Equal("icon_gene_05_" + father.info.warrior_slot1 % 10, Util.FindAndGetComponent<UISprite>(bed.gameObject, "geneWarrior/geneW/slot/Slot_Icon1").spriteName);
		bed.transform.Find("BG/back").GetComponent<UIEventListener>().onClick(null);
		Assert.True(RunUntil(() => chigiri.transform.Find("UI Effect/chigiri_result").gameObject.activeSelf, 300));
		Assert.Equal("chigiri_heart_off2", Util.FindAndGetComponent<UISprite>(chigiri.gameObject, "UI Main/prayer/seed5/Sprite1").spriteName);
		Object.Destroy(chigiri.gameObject);

		// Back on the screen after the home's reload, with the room for pregnancies full: a second pairing is refused.
		server.FindUser(WebAPI.user_unique_name).info["user_warrior_max"] = 4;
		TempleTests.LoadHome();
		UserData user = UserData.userData;
		chigiri = Chigiri();
		Assert.Equal(father.param.warrior_name, Text(chigiri, "UI Main/warrior/label_name"));
		Assert.NotEqual(motherName, Text(chigiri, "UI Main/prayer/label_name"));
		Press(chigiri, "UI Main/Button");
		CommonMessageDialog full = Shown<CommonMessageDialog>();
		Assert.StartsWith("授かりの間がいっぱいです。", Text(full, "common_text/label_common"));
		Press(full, "common_text/btn_ok");
		Assert.Single(ServerRows("pregnancy_list"));

		// GravidaListStage2: the pregnancy is listed; its birth shows its start, then its result with the new warrior.
		GravidaListStage2 gravida = Gravida();
		Assert.Equal("1/1", Text(gravida, "UI Main/pregnantMax"));
		GameData.GravidaParam child = GameData.gravidaParam.Single();
		Assert.Equal(mother.param.user_prayers_id, child.prayer.param.user_prayers_id);
		bool left = false;
		gravida.onReturn = () => left = true;
		gravida.BirthChild(child);
		Util.FindAndGetComponent<AnimEvent>(Shown<WarriorBornStartDialog>().gameObject, "Anim").AnimEventRecv("EndTiming");
		WarriorBornDialog born = Shown<WarriorBornDialog>();
		GameData.WarriorParam warrior = GameData.GetWarriorParam(WebAPI._ExecuteChildbearingData.user_warriors_id);
		Assert.Equal(warrior.param.warrior_name, Text(born, "ResultMessage/Result_label_WarriorName/label"));
		Assert.Equal(4, user.warriorList.Count);
		Assert.Equal("0/1", Text(gravida, "UI Main/pregnantMax"));
		foreach (string tag in new[] { "WarriorBorn1", "WarriorBorn2", "WarriorBorn3", "WarriorBornEnd", "VoiceStart" })
			Util.FindAndGetComponent<AnimEvent>(born.gameObject, "Anim").AnimEventRecv(tag);
		// The mother's voice line is shown before the player answers.
		Assert.True(RunUntil(() => Text(born, "PrayerMessage/Message") != string.Empty, 300));
		Press(born, "btn/btn_return");
		Assert.True(left);

		// The room is free again: the next pairing's child finds the roster full, and the refusal offers the warrior list.
		Press(chigiri, "UI Main/Button");
		Shown<ShareBedDialog>().transform.Find("BG/back").GetComponent<UIEventListener>().onClick(null);
		Assert.Single(ServerRows("pregnancy_list"));
		gravida.WebLoad(null);
		Assert.True(RunUntil(() => Text(gravida, "UI Main/pregnantMax") == "1/1", 300));
		gravida.BirthChild(GameData.gravidaParam.Single());
		CommonMessageDialog max = Shown<CommonMessageDialog>();
		Assert.Equal("4", Text(max, "common_warriormax/label_num"));
		Press(max, "common_warriormax/btn_towarrior");
		Assert.True(RunUntil(() => Root.Get().taskRootNode.taskTransitionInfo.nextCurrent is WarriorListTask3, 60));
		Assert.Single(ServerRows("pregnancy_list"));
		Assert.DoesNotContain("[Exception]", errors.ToString());
	}
}
