// The prefab views of the out-game dialogs (resources/Dialog/): each opens through its own class as its job opens it
// (create, SetParam, Show) and one of its buttons works, with no lookup of the class failing and no exception.
using System;
using System.IO;
using System.Linq;
using Game;
using UnityEngine;
using Xunit;
using static HomeTests;

public class OutGameDialogViewTests : MapTest
{
	static bool Gone(Component dialog)
	{
		return RunUntil(() => dialog == null, 30);
	}

	// The stand-in's events carry no images, and these dialogs show once their image has loaded: a file of the program.
	static readonly string image = new Uri(Path.Combine(AppContext.BaseDirectory, "resources", "APIServerURL.txt")).AbsoluteUri;

	// No exception, and no error of a lookup in an instantiated view (WebAPI's own look for its wait dialog aside).
	void NoViewErrors()
	{
		string log = errors.ToString();
		Assert.False(log.Contains("[Exception]") || log.Split('\n').Any(l => l.StartsWith("[Error]") && l.Contains("(Clone)")), log);
	}

	// The home's dialogs: the skull gold info and the login card.
	[Fact]
	public void TheHomeDialogsOpenAndClose()
	{
		DokuroGoldInfoDialog gold = DokuroGoldInfoDialog.create();
		gold.Show(Parent());
		Press(gold, "Button/btn_ok");
		Assert.True(Gone(gold));

		// Closed as it shows: once shown it has the first prayer speak in UI/conversation, a view of its own.
		LoginBonusDialog card = LoginBonusDialog.create();
		card.Show(Parent());
		Assert.True(RunUntil(() => card.GetComponent<Prirerex.Dialog>().state == Prirerex.Dialog.State.Showing, 300));
		Press(card, "Button/ButtonBack");
		Assert.True(Gone(card));

		NoViewErrors();
	}

	// The notice list and a notice: the stand-in announces nothing, so one notice of a text and an image is listed.
	[Fact]
	public void ANoticeOpensItsDetail()
	{
		var notice = new WebAPIData.AnnounceMessageList { announce_message_id = 7, distribute_start = "2020-01-01 10:00:00", message_title = "t" };
		notice.message_detail_list = new System.Collections.Generic.List<WebAPIData.MessageDetailList> {
			new WebAPIData.MessageDetailList { message_detail_type = 2, message_detail = "text" },
			new WebAPIData.MessageDetailList { message_detail_type = 1, message_detail = image, message_image_height = 10 } };
		WebAPI._AnnounceMessageData.message_list.Add(notice);
		// The detail shows on the home's effect layer.
		new GameObject("UIEffectObject").transform.parent = new GameObject("UI Effect").transform;
		NoticeDialog dialog = NoticeDialog.create();
		dialog.Show(Parent());
		Press(dialog.GetComponentInChildren<NoticeItemView>(), "");
		NoticeDetailDialog detail = UnityEngine.Object.FindObjectsOfType<NoticeDetailDialog>().Single();
		// The title, then one row a part of the notice.
		Assert.Equal(3, Prirerex.Util.Find(detail.gameObject, "UI/Detail/Table").transform.childCount);
		Press(detail, "UI/Button/btn_close");
		Assert.True(Gone(detail));
		Assert.False(Prirerex.Util.FindAndGetComponent<UIButton>(dialog.gameObject, "UI/Button/btn_alRead").isEnabled);
		NoViewErrors();
	}

	// The event quests of the world map: both lists, a quest chosen, and the rewards and how-to dialogs.
	[Fact]
	public void TheEventQuestListsChooseAQuest()
	{
		// The quests as the world map loads them.
		WorldMapStage2 map = WorldMapTests.WebLoad();

		WebAPIData.EventQuestList chosen = null;
		LimitedQuestDialog limited = LimitedQuestDialog.create();
		limited.onSelectStage = (quest, tab) => chosen = quest;
		limited.SetParam(0, 2);
		limited.Show(Parent());
		Press(limited.GetComponentInChildren<LimitedQuestItemView>(), "button/btn_decide");
		Assert.Equal(2, chosen.master_quest_id);
		Assert.True(Gone(limited));

		LimitedYubaQuestDialog yuba = LimitedYubaQuestDialog.create();
		yuba.onSelectStage = (quest, tab) => chosen = quest;
		yuba.SetParam(0, 3);
		yuba.Show(Parent());
		Press(yuba.GetComponentInChildren<LimitedYubaQuestItemView>(), "button/btn_decide");
		Assert.Equal(3, chosen.master_quest_id);

		new GameObject("UIEffectObject").transform.parent = map.transform.Find("UI Effect");
		Call(api => api.EventRewardList(100001, 0, 1000));
		WebAPI._EventRewardListData.event_item_image_url = image;
		bool returned = false;
		RewardListDialog rewards = RewardListDialog.create();
		rewards.SetParamAndShow(WebAPI._EventRewardListData, "");
		rewards.onReturn = () => returned = true;
		Assert.True(RunUntil(() => rewards.GetComponent<Prirerex.Dialog>().state == Prirerex.Dialog.State.Show, 300));
		Press(rewards, "UI/Button/btn_close");
		Assert.True(returned && Gone(rewards));

		EventHowToPlayingDialog howto = EventHowToPlayingDialog.create();
		howto.SetParamAndShow(image);
		EventHowToPlayingYubaDialog howtoYuba = EventHowToPlayingYubaDialog.create();
		howtoYuba.SetParamAndShow(image);
		Assert.True(RunUntil(() => howtoYuba.GetComponent<Prirerex.Dialog>().state == Prirerex.Dialog.State.Show
			&& howto.GetComponent<Prirerex.Dialog>().state == Prirerex.Dialog.State.Show, 300));
		Press(howto, "UI/Button/btn_close");
		Press(howtoYuba, "UI/Button/btn_close");
		Assert.True(Gone(howto) && Gone(howtoYuba));
		NoViewErrors();
	}

	// The breeding's choice of a prayer: the list fills the collection's size; the party confirmation.
	[Fact]
	public void ThePrayerListListsTheCollection()
	{
		GameData.PrayerParam returned = new GameData.PrayerParam();
		PrayerListDialog list = PrayerListDialog.create();
		list.SetMode(PrayerListDialog.Mode.Confirm, string.Empty, null, "");
		list.onReturn = p => returned = p;
		list.Show(Parent());
		UserData user = UserData.userData;
		Assert.Equal(Math.Max(GameData.prayerParam.Count, user.data.user_prayer_max + user.data.user_prayer_charge_add),
			list.GetComponentsInChildren<PrayerListDialogView>().Length);
		Press(list, "title/btn_return");
		Assert.True(Gone(list) && returned == null);

		bool ok = false;
		PartysetDialog confirm = PartysetDialog.create();
		confirm.SetParam(2);
		confirm.onOK = () => ok = true;
		confirm.Show(Parent());
		Press(confirm, "PrayersConfirm2/Buttons/ButtonOK");
		Assert.True(ok && Gone(confirm));
		NoViewErrors();
	}
}
