// The quest battle: the action part's dialogs made from their prefab views (resources/ActionPart/Prefab) through
// their own classes, as the quest's controllers and the result states make them: MakeDialog, then Show with what the
// battle core gives (the shipped tables, Logic's GameResult, a CharacterDataMaker), and a button where there is one.
// The quest scene is not loaded: the check makes just its roots, the HUD's UI root with the dialogs' parent and the
// result's ResultRoot.
using System;
using System.Collections.Generic;
using System.Linq;
using Game;
using Prirerex;
using UnityEngine;
using ValriNex;
using ValriNex.Result;
using Xunit;

public class ActionDialogViewTests : GameTest
{
	readonly ActionData data = new ActionData();
	readonly CharacterDataMaker maker = new CharacterDataMaker();
	readonly SoundMaker sound;
	readonly DialogParent parent;
	readonly PartyInfo party;
	bool result;

	public ActionDialogViewTests()
	{
		BattleTests.LoadTables();
		this.sound = new SoundMaker();
		GameObject hud = new GameObject("HudRoot");
		hud.AddComponent<UIRoot>();
		this.parent = new GameObject("DialogParentHudRoot").AddComponent<DialogParent>();
		Util.AddChildIdentity(hud, this.parent.gameObject);
		this.party = this.data.MakePartyInfo("PARTY1");
		this.maker.ReservePartyData(this.party);
		bool loaded = false;
		this.maker.StartLoad(() => loaded = true);
		Assert.True(RunUntil(() => loaded, 300));
		Logic.logicEvent.onResult += () => this.result = true;
	}

	public override void Dispose()
	{
		Logic.Clear();
		ActionTableUtil.Clear();
		AssetResource.Clear();
		base.Dispose();
	}

	/// <summary>The prayer with no voice (PRAYER2), whose lines the voice dialogs show as text.</summary>
	PrayerInfo Voiceless
	{
		get { return this.party.fighterInfoList.SelectMany(f => f.prayerInfoList).First(p => !p.hasVoice); }
	}

	/// <summary>A quest of the shipped tables played to its GameResult: the party in the goal, or a retreat.</summary>
	GameResult Play(StageInfo stage, bool retreat)
	{
		Logic.Ready(stage, this.party, 1, 1.0f, new UruSkullScore(), null, null);
		Logic.Start();
		Logic.request.StartRemainTimeCountDown();
		if (retreat)
		{
			Logic.request.ReserveRetreat();
		}
		else
		{
			foreach (FighterInfo fighter in Logic.status.fighters.fighterInfoList.ToArray())
			{
				Logic.request.FighterEnterGoal(fighter);
			}
		}
		Assert.True(RunUntil(() => this.result, 400), "the quest did not end");
		return Logic.status.gameResult;
	}

	// The quest HUD's dialogs: the count-down counts the last second to its end, the bonus time, the wave end, the
	// fighters' status with its continue button, the fighter and prayer details, the prayer balloon that hides itself
	// and the tutorial message that ends at its next button.
	[Fact]
	public void TheQuestDialogsShowOverTheHud()
	{
		Logic.Ready(this.data.MakeStageInfo("STAGE2"), this.party, 1, 1.0f, new UruSkullScore(), null, null);
		Logic.Start();
		Logic.request.StartRemainTimeCountDown();
		bool counted = false;
		HudCountDownDialog.MakeDialog().Show(this.parent, this.sound, new LogicRemainTime(), () => counted = true);
		Assert.True(RunUntil(() => counted, 120), "the count-down did not end");
		HudDeathWindDialog.MakeDialog().Show(this.parent, this.sound);
		HudTimeUpDamageDialog.MakeDialog().Show(this.parent, this.sound);
		HudExtendTimeDialog extend = HudExtendTimeDialog.MakeDialog();
		extend.Show(this.parent, this.sound, 10f, null);
		Assert.Equal("BONUS +10秒", Util.FindAndGetComponent<UILabel>(extend.gameObject, "extendTime").text);
		HudEnemyWaveEndDialog.MakeDialog().Show(this.parent, this.sound, 2, null);

		FighterInfo[] fighters = this.party.fighterInfoList.ToArray();
		HudFighterStatusDialog status = HudFighterStatusDialog.MakeDialog();
		HudFighterStatusDialog.Button? pressed = null;
		status.Show(this.parent, this.maker, fighters, b => pressed = b);
		Assert.Equal(fighters[1].name, Util.FindAndGetComponent<UILabel>(status.gameObject, "Fighters/Fighter2/Name/Name").text);
		Click(status, "EyeButton");
		Assert.Equal(HudFighterStatusDialog.Button.Continue, pressed);
		ValriNex.Hud.FighterDetailDialog.MakeDialog().Show(this.parent, Vector3.zero, fighters[0], this.maker);

		PrayerInfo prayer = fighters[0].prayerInfoList[0];
		bool balloonEnd = false, detailEnd = false, tutorialEnd = false;
		ValriNex.Hud.PrayerBalloonDialog.MakeDialog().Show(this.parent, status.transform, ValriNex.Hud.PrayerBalloonDialog.MessageType.Glad, () => balloonEnd = true);
		ValriNex.Hud.PrayerDetailDialog detail = ValriNex.Hud.PrayerDetailDialog.MakeDialog();
		detail.onEnd += () => detailEnd = true;
		detail.Show(this.parent, Vector3.zero, prayer, true, this.maker);
		Assert.Equal(prayer.skillInfo.name, Util.FindAndGetComponent<UILabel>(detail.gameObject, "Detail_R/SkillName").text);
		HudTutorialMessageDialog tutorial = HudTutorialMessageDialog.MakeDialog();
		tutorial.Show(this.parent, "message {\nTouch a fighter.\n}\n", () => tutorialEnd = true);
		RunUntil(() => false, 20);
		Click(tutorial, "TutorialMessage/ButtonNext");
		Click(tutorial, "TutorialMessage/ButtonNext");
		Assert.True(RunUntil(() => balloonEnd && detailEnd && tutorialEnd, 400), "a dialog did not end");
		Assert.Equal(string.Empty, this.errors.ToString());
	}

	// The cut-ins, the quest start and end dialogs of every quest type and the gacha quest's start show the prayer and
	// its lines, and end on their own, telling the caller.
	[Fact]
	public void TheVoiceDialogsShowThePrayersLinesAndEnd()
	{
		int ended = 0;
		foreach (HudPrayerCutinDialog.DialogType type in Enum.GetValues(typeof(HudPrayerCutinDialog.DialogType)))
		{
			HudPrayerCutinDialog.MakeDialog(type).Show(this.parent, this.maker, this.sound, this.Voiceless, () => ended++);
		}
		foreach (QuestType quest in new[] { QuestType.Normal, QuestType.Daily, QuestType.Boss })
		{
			foreach (HudQuestStartEndDialog.DialogType type in Enum.GetValues(typeof(HudQuestStartEndDialog.DialogType)))
			{
				HudQuestStartEndDialog.MakeDialog(quest, type).Show(this.parent, this.maker, this.sound, this.Voiceless, () => ended++);
			}
		}
		HudGachaQuestStartDialog.MakeDialog().Show(this.parent, this.maker, this.Voiceless, () => ended++);
		Assert.True(RunUntil(() => ended == 18, 900), "the dialogs did not end: " + ended);
		Assert.Equal(0, this.parent.dialogCount);
		Assert.Equal(string.Empty, this.errors.ToString());
	}

	// The gacha quest's prayer choice: the confirmation of the prayers with its OK button, and a prayer's detail with
	// its lines and its back button.
	[Fact]
	public void TheGachaDialogsConfirmAndDetailThePrayers()
	{
		PrayerInfo[] prayers = this.party.fighterInfoList.SelectMany(f => f.prayerInfoList).ToArray();
		GRPrayerConfirmDialog confirm = GRPrayerConfirmDialog.MakeDialog();
		bool? ok = null;
		confirm.Show(this.parent, this.maker, prayers, b => ok = b);
		Assert.Equal(prayers.Length, confirm.GetComponentsInChildren<CharacterImage>().Length);
		Click(confirm, "ButtonOK");
		Assert.True(ok);

		GRPrayerDetailDialog detail = GRPrayerDetailDialog.MakeDialog();
		bool back = false;
		detail.Show(this.parent, this.maker, this.Voiceless, () => back = true);
		Assert.Equal(this.Voiceless.name, Util.FindAndGetComponent<UILabel>(detail.gameObject, "FG/label_prayer_name").text);
		RunUntil(() => false, 10);
		Click(detail, "ButtonBack");
		Assert.True(back);
		Assert.True(RunUntil(() => this.parent.dialogCount == 0, 60));
		Assert.Equal(string.Empty, this.errors.ToString());
	}

	// A gacha result entry set again after its prayer was dropped is kept anew: drop works again and back undoes it.
	[Fact]
	public void AResultEntrySetAgainAfterADropIsKeptAndDropsAgain()
	{
		GRPrayerSelect entry = SceneRoot<GRPrayerSelect>("prayer_0", "Race/Grass1", "Race/Forest2", "Race/Valley3", "Race/Island4",
			"Race/HighMountain5", "Race/Cave6", "Race:ValriNex.RaceIcon", "Image:UITexture", "Image:TweenAlpha", "Image:ValriNex.CharacterImage",
			"ButtonDrop:UIButton", "ButtonDetail:UIButton", "ButtonBack:UIButton", "Items", "NewIcon", "Rarity");
		UITweener image = entry.transform.Find("Image").GetComponent<UITweener>();
		PrayerInfo[] prayers = this.party.fighterInfoList.SelectMany(f => f.prayerInfoList).ToArray();
		entry.SetPrayer(this.maker, prayers[0]);
		Click(entry, "ButtonDrop");
		Assert.False(entry.isSelected);

		entry.SetPrayer(this.maker, prayers[1]);
		Assert.True(entry.isSelected);
		Assert.True(image.amountPerDelta < 0f, "the image is not turned back to kept");
		Click(entry, "ButtonDrop");
		Assert.False(entry.isSelected);
		Click(entry, "ButtonBack");
		Assert.True(entry.isSelected);
	}

	// The result screen: the scene's ResultRoot brings in its UI (frame, backgrounds, the prayers' dialog parent); on it
	// the clear dialog with its rank and treasure boxes, the score count, the prayer's image with its OK button and,
	// for a boss quest, the boss's damage.
	[Fact]
	public void TheResultDialogsShowAQuestsResult()
	{
		GameObject rootObject = new GameObject("ResultRoot");
		rootObject.AddComponent<UIPanel>();
		Util.AddChildIdentity(rootObject, new GameObject("DialogParent").AddComponent<DialogParent>().gameObject);
		ResultRoot root = rootObject.AddComponent<ResultRoot>();
		root.resultFrame.SetButtonType(ResultFrame.ButtonType.OK);
		root.resultBG.Show(QuestType.Normal);

		GameResult clear = this.Play(this.data.MakeStageInfo("STAGE1"), false);
		ResultQuestClearDialog clearDialog = ResultQuestClearDialog.MakeQuestClearDialog();
		clearDialog.Show(root.dialogParent, clear, this.maker, this.sound);
		// The clear logo's animation (art, not played here) is the dialog's first step after its show.
		Assert.True(RunUntil(() => Util.Find(clearDialog.gameObject, "AnimClearLogo").activeSelf, 10));

		ResultQuestScoreDialog score = ResultQuestScoreDialog.MakeDialog();
		bool counted = false;
		score.Show(root.dialogParent, clear, this.sound, () => counted = true);
		Assert.True(RunUntil(() => counted, 200), "the score did not count");

		ResultPrayerImageDialog image = ResultPrayerImageDialog.MakeDialog();
		ResultPrayerImageDialog.ButtonType? selected = null;
		image.onSelected += b => selected = b;
		image.SetPrayerInfo(this.maker, this.sound, this.Voiceless);
		image.SetButtonStyle(ResultPrayerImageDialog.ButtonStyle.OK);
		image.Show(root.dialogParentPrayer);
		Click(image, "OKButton");
		Assert.Equal(ResultPrayerImageDialog.ButtonType.OK, selected);
		Logic.Clear();
		Logic.Initialize();

		StageInfo bossStage = this.data.MakeStageInfo("STAGE4");
		bossStage.SetUseBoss(1, 100, 40);
		this.result = false;
		Logic.logicEvent.onResult += () => this.result = true;
		GameResult boss = this.Play(bossStage, true);
		bool damaged = false;
		ResultBossQuestDamageDialog.MakeDialog().Show(root.dialogParent, boss, this.sound, this.maker, () => damaged = true);
		Assert.True(RunUntil(() => damaged, 200), "the boss's damage did not count");
		Assert.True(Util.Find(rootObject, "Lost").activeSelf);
		Assert.Equal(string.Empty, this.errors.ToString());
	}

	// A limited quest's result, set through ResultReward.SetLimitedQuestScore: the event item's score with the
	// prayers' bonus, an achievement's present with its OK button and the reward list with its close button.
	[Fact]
	public void TheLimitedQuestDialogsShowTheEventItemAndItsRewards()
	{
		GameResult clear = this.Play(this.data.MakeStageInfo("STAGE1"), false);
		ItemInfo item = this.data.MakeItemInfo(6, 1);
		QuestPresentInfo present = new QuestPresentInfo();
		present.SetPrayerInfo(this.Voiceless, 1);
		LimitedQuestRewardList rewards = new LimitedQuestRewardList();
		rewards.Add(present, 10);
		rewards.Add(present, 20);
		rewards.SetRange(0, 1);
		clear.resultReward.SetLimitedQuestScore(15, 10, item, rewards, this.party.fighterInfoList.SelectMany(f => f.prayerInfoList).ToList());
		Assert.True(clear.isLimitedQuest);

		bool scored = false, achieved = false, closed = false;
		ResultLimitedQuestScoreDialog.MakeDialog().Show(this.parent, this.sound, clear, () => scored = true);
		Assert.True(RunUntil(() => scored, 600), "the score did not count");
		ResultLimitedQuestAchievementDialog achievement = ResultLimitedQuestAchievementDialog.MakeDialog();
		achievement.Show(this.parent, this.sound, item, 15, present, () => achieved = true);
		Click(achievement, "OKButton");
		ResultLimitedQuestRewardListDialog list = ResultLimitedQuestRewardListDialog.MakeDialog();
		list.Show(this.parent, item, 15, clear.resultReward.limitedQuestRewardList, () => closed = true);
		Assert.NotNull(Util.Find(list.gameObject, "item_02"));
		RunUntil(() => false, 60);
		Click(list, "ButtonClose");
		Assert.True(achieved && closed);
		Assert.Equal(string.Empty, this.errors.ToString());
	}

	// The yuba quest's result reads the yuba's levels of the server's master data and /yuba/info; what it got comes in
	// GameData.questResult, which no code of src fills, so the check sets it.
	[Fact]
	public void TheYubaDialogGrowsTheYubasGauges()
	{
		HomeTests.Login();
		HomeTests.Call(api => api.YubaInfo());
		// What the title logged of its own scene, which is not loaded, is not the yuba dialog's.
		this.errors.GetStringBuilder().Clear();
		GameData.questResult = new GameData.QuestResult { yuba_uru1 = 150, yuba_uru2 = 20, yuba_uru3 = 0, yuba_info = WebAPI._YubaInfoData };
		GameResult clear = this.Play(this.data.MakeStageInfo("STAGE1"), false);
		ResultQuestYubaDialog yuba = ResultQuestYubaDialog.MakeDialog();
		yuba.Show(this.parent, this.sound, clear, null);
		Assert.True(yuba.nowAnimation);
		Assert.True(RunUntil(() => !yuba.nowAnimation, 600), "the gauges did not grow");
		Assert.Equal(string.Empty, this.errors.ToString());
	}

	// The action part's own screens: a message with OK and Cancel, and the choice of a party of the tables.
	[Fact]
	public void TheSystemDialogsAnswerTheirButtons()
	{
		ActionMessageDialog message = ActionMessageDialog.MakeDialog();
		ActionMessageDialog.Button? pressed = null;
		message.text = "Cleared.";
		message.buttonStyle = ActionMessageDialog.Style.OKCancel;
		message.Show(this.parent, b => pressed = b);
		Click(message, "ButtonCancel");
		Assert.Equal(ActionMessageDialog.Button.Cancel, pressed);

		SelectDialog select = SelectDialog.MakeDialog();
		foreach (DefParty.Row row in DefParty.masterTable)
		{
			select.AddItem(row.partyID, row.partyName);
		}
		string chosen = null;
		select.Show(this.parent, id => chosen = id);
		Util.Find(select.gameObject, "Table").transform.GetChild(0).gameObject.SendMessage("OnClick");
		Assert.Equal(DefParty.masterTable[0].partyID, chosen);
		Assert.Equal(string.Empty, this.errors.ToString());
	}
}
