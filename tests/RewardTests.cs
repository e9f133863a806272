// Rewards and codes, each through its dialog's own methods and buttons: SerialcodeDialog from the home's menu
// (/execute/campaign/code), the reward pop-ups that HomeStage queues (RevelationDialog, AchievementDialog,
// FriendRewardDialog, FriendAchievementDialog: /ordeal/reward, /achievement/reward, /friend/reward/get,
// /friend/achievement/get), ReviewDialog (/execute/achievement/review), the reward lists and FriendcodeDialog
// (/friend/code/get), whose code another user enters in FriendcodeInputDialog (/friend/code/put).
using System.Linq;
using System.Reflection;
using Game;
using Prirerex;
using UnityEngine;
using Xunit;
using static TempleTests;

/// <summary>
/// Drives the reward and code dialogs as a player would: each test builds or finds a dialog,
/// presses its buttons by path, then checks the dialog's labels, the WebAPI caches and the stub
/// server's user record. The shared helpers keep order: a dialog must be shown before
/// `Shown&lt;T&gt;` finds it, and `Message&lt;T&gt;` reads a label and then destroys the dialog so
/// the next lookup finds only a new one. Present counts are traced step by step: each pop-up adds
/// to the running total in `_HomeInfoData`, and the last total is checked against the server's own
/// present list, so the client cache and the server cannot drift apart unseen.
/// </summary>
public class RewardTests : MapTest
{
	/// <summary>
	/// Every test starts from the loaded home, so the home info and the ordeal, achievement and
	/// friend lists are already cached in WebAPI.
	/// </summary>
	public RewardTests()
	{
		TempleTests.LoadHome();
	}

	// The stamp of a reward pop-up is held: its end brings in the first prayer's comment, UI/conversation's view.
	static void HoldStamp(Component dialog)
	{
		// With this tween disabled the stamp never ends, so the test can press OK without the
		// conversation view opening on top.
		Util.FindAndGetComponent<TweenRotation>(dialog.gameObject, "FG/tassei/sumi").enabled = false;
	}

	/// <summary>
	/// Reads the label of the dialog now shown, then removes every instance of T; `Object.Destroy`
	/// takes effect only at the end of the frame, which is why the text is read first.
	/// </summary>
	static string Message<T>(string label) where T : Component
	{
		string text = Util.FindAndGetComponent<UILabel>(Shown<T>().gameObject, label).text;
		foreach (T dialog in Object.FindObjectsOfType<T>())
			Object.Destroy(dialog.gameObject);
		return text;
	}

	[Fact]
	public void ACampaignCodeFromTheHomesMenuGivesItsPresentsOnceAndAWrongOneIsRefused()
	{
		HomeStage stage = Home();
		// `InitEtcMenu` is private, so it is invoked through reflection; it builds the menu that
		// is then found by its clone's name.
		typeof(HomeStage).GetMethod("InitEtcMenu", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(stage, null);
		GameObject menu = GameObject.Find("home_etcmenu(Clone)");
		// Each entry presses the menu button again, so each code goes into a newly opened
		// SerialcodeDialog.
		System.Action<string> enter = code =>
		{
			Press(menu, "menu/btn7/serialcode");
			SerialcodeDialog dialog = Shown<SerialcodeDialog>();
			Util.FindAndGetComponent<UIInput>(dialog.gameObject, "base_m/code/Label").value = code;
			Press(dialog.gameObject, "base_m/btn_ok");
		};
		enter("STANDIN001");
		// The first entry of this code succeeds, so the success dialog must be shown.
		SerialcodeSuceessDialog success = Shown<SerialcodeSuceessDialog>();
		Assert.Equal(WebAPI._ExecuteCampaignCodeData.campaign_name, Util.FindAndGetComponent<UILabel>(success.gameObject, "base_m/label_CampaignName").text);
		Assert.NotEmpty(Util.FindAndGetComponent<UILabel>(success.gameObject, "base_m/Detail/label_text").text);
		// The home info's present count is replaced by the count in the campaign answer.
		Assert.Equal(WebAPI._ExecuteCampaignCodeData.present_num, UserData.userData.home_info_data.present_num);
		Press(success.gameObject, "base_m/btn_ok");
		Assert.True(Closed<SerialcodeSuceessDialog>() && Closed<SerialcodeDialog>());

		// The dialog's error function tells the code used from a wrong one.
		enter("STANDIN001");
		// The same code a second time gives the server's error text; `Message` closes that dialog
		// so the next entry starts clean.
		Assert.Equal("このシリアルコードは使用済みです。", Message<CommonMessageDialog>("common_text/label_common"));
		enter("NOSUCHCODE");
		Assert.Equal("入力されたシリアルコードが正しくありません。", Message<CommonMessageDialog>("common_text/label_common"));
		// After an error the code dialog closes too, not just the message.
		Assert.True(Closed<SerialcodeDialog>());
		NoErrors();
	}

	[Fact]
	public void TheRewardPopUpsTakeTheirRewardsIntoTheBoxAndTheReviewReachesItsAchievement()
	{
		// The friend dialogs load through `LoadAndShow` and need an asset holder; the one from
		// FriendAchievementList is reused for them.
		AssetHolder assets = FriendAchievementList.asset;
		int presents = WebAPI._HomeInfoData.present_num;
		bool returned = false;
		// HomeStage.DispOracle: one present a reward item.
		WebAPIData.OrdealList ordeal = WebAPI._OrdealListData.ordeal_list.Find(o => o.status == 2);
		RevelationDialog revelation = RevelationDialog.create();
		revelation.SetParam(ordeal);
		revelation.onReturn = () => returned = true;
		HoldStamp(revelation);
		revelation.Show(Parent());
		Press(Shown<RevelationDialog>().gameObject, "FG/OKButton");
		Assert.True(returned && Closed<RevelationDialog>());
		// Status 2 is an unclaimed reward and 3 a claimed one.
		Assert.Equal(3, ordeal.status);
		// Each reward slot with a nonzero item type makes one present; for example, a reward1 only
		// adds 1.
		presents += (ordeal.reward1_item_type > 0 ? 1 : 0) + (ordeal.reward2_item_type > 0 ? 1 : 0);
		Assert.Equal(presents, WebAPI._HomeInfoData.present_num);
		// HomeStage.DispAchievement: the same view; the badge takes the answer's count.
		WebAPIData.AchievementList achievement = WebAPI._AchievementListData.achievement_list.Find(a => a.status == 2);
		AchievementDialog reached = AchievementDialog.create();
		reached.SetParam(achievement);
		HoldStamp(reached);
		reached.Show(Parent());
		Press(Shown<AchievementDialog>().gameObject, "FG/OKButton");
		Assert.Equal(3, achievement.status);
		// The achievement adds two presents on top of the ordeal's.
		Assert.Equal(presents + 2, WebAPI._HomeInfoData.present_num);

		// HomeStage.DispFriendReward and DispFriendAchievement: one view, two classes, one present each.
		FriendRewardDialog.asset = assets;
		FriendRewardDialog.LoadAndShow(Parent(), d => { d.SetParam(WebAPI._FriendRewardListData.friend_reward_list.Find(r => r.status == 2)); HoldStamp(d); });
		Press(Shown<FriendRewardDialog>().gameObject, "FG/OKButton");
		FriendAchievementDialog.asset = assets;
		FriendAchievementDialog.LoadAndShow(Parent(), d => { d.SetParam(WebAPI._FriendAchievementListData.friend_achievement_list[0]); HoldStamp(d); });
		Press(Shown<FriendAchievementDialog>().gameObject, "FG/OKButton");
		Assert.True(Closed<AchievementDialog>() && Closed<FriendAchievementDialog>() && Closed<FriendRewardDialog>());
		Assert.Equal(3, WebAPI._FriendAchievementListData.friend_achievement_list[0].status);
		Assert.Equal(presents + 4, WebAPI._HomeInfoData.present_num);
		// The server's present list must match the cached count, so the badge follows the server.
		Assert.Equal(presents + 4, server.FindUser(WebAPI.user_unique_name).lists["present_list"].Count());

		// The review prompt after a review achievement: closed, it sends nothing; its review button reaches it.
		System.Func<int> review = () => (int)server.FindUser(WebAPI.user_unique_name).lists["achievement_list"].Single(a => (int)a["is_review_leading"] == 1)["status"];
		// Null means no answer yet; it is reset after each button, so the second pass waits for
		// its own callback.
		bool? ok = null;
		foreach (string button in new[] { "Buttons/ButtonClose", "Buttons/ButtonReview" })
		{
			ReviewDialog dialog = ReviewDialog.create();
			dialog.onOK = () => ok = true;
			dialog.onClose = () => ok = false;
			dialog.Show(Parent());
			Press(dialog.gameObject, button);
			Assert.True(RunUntil(() => ok != null, 300));
			// Closing leaves the review achievement at status 1; the review button moves it to 2.
			Assert.Equal(ok == true ? 2 : 1, review());
			ok = null;
		}
		NoErrors();
	}

	[Fact]
	public void TheListsLeadToTheFriendCodeThatAnotherUserEntersOnce()
	{
		AssetHolder assets = FriendAchievementList.asset;
		RevelationList revelations = RevelationList.create();
		revelations.SetParam();
		revelations.Show(Parent());
		// The default tab shows one row; Tab3 lists the whole ordeal list.
		Assert.Equal(1, Shown<RevelationList>().transform.Find("FG/List/ScrollDaily/Grid").childCount);
		Press(revelations.gameObject, "FG/List/Tab3");
		Assert.Equal(WebAPI._OrdealListData.ordeal_list.Count, revelations.transform.Find("FG/List/ScrollDaily/Grid").childCount);

		Press(revelations.gameObject, "title/btn_achievefriend");
		FriendAchievementList friends = Shown<FriendAchievementList>();
		Press(friends.gameObject, "FG/List/Tab3");
		Assert.Equal(WebAPI._FriendAchievementListData.friend_achievement_list.Count, friends.transform.Find("FG/List/ScrollAchievement/Grid").childCount);
		Press(friends.gameObject, "title/btn_friend_achieve");
		FriendRewardListDialog rewards = Shown<FriendRewardListDialog>();
		Assert.Equal(WebAPI._FriendRewardListData.friend_reward_list.Count, rewards.transform.Find("UI/List/Grid").childCount);
		Press(rewards.gameObject, "UI/Button/btn_close");

		// The user's friend code.
		Press(friends.gameObject, "title/btn_friend_code");
		FriendcodeDialog shown = Shown<FriendcodeDialog>();
		string friendcode = server.FindUser(WebAPI.user_unique_name).friendcode;
		Assert.Equal(friendcode, Util.FindAndGetComponent<UILabel>(shown.gameObject, "code/Label").text);
		Press(shown.gameObject, "btn_ok");
		Assert.True(Closed<FriendcodeDialog>() && Closed<FriendRewardListDialog>());

		// A second user (a new device) enters it: the button waits for the 15 characters, the user's own code is wrong.
		PlayerPrefs.DeleteAll();
		// With the stored preferences cleared, the login makes a new user, whose home info and own
		// friend code are fetched next.
		Assert.True(LoginTests.Login());
		HomeTests.Call(api => { api.HomeInfo(); api.FriendCodeGet(); });
		int presents = WebAPI._HomeInfoData.present_num;
		string submitted = null;
		FriendcodeInputDialog.asset = assets;
		FriendcodeInputDialog.LoadAndShow(Parent(), d => d.onSubmit = c => submitted = c);
		FriendcodeInputDialog input = Shown<FriendcodeInputDialog>();
		UIInput code = Util.FindAndGetComponent<UIInput>(input.gameObject, "code/Label");
		UIButton ok = Util.FindAndGetComponent<UIButton>(input.gameObject, "btn_ok");
		// One character short (14 instead of 15), so the OK button stays disabled, even though the
		// characters match.
		code.value = friendcode.Substring(1).ToLower();
		Assert.False(ok.isEnabled);
		// The new user's own code is refused with FriendCodeMistake.
		code.value = WebAPI._FriendCodeGetData.friendcode;
		Press(input.gameObject, "btn_ok");
		Assert.Equal(WebAPIStatus.Message(WebAPIStatus.CODE.FriendCodeMistake), Message<MessageDialog>("LabelMessage"));
		// A full-length lowercase code enables the button, and the submitted value still equals
		// the server's code.
		code.value = friendcode.ToLower();
		Assert.True(ok.isEnabled);
		Press(input.gameObject, "btn_ok");
		Assert.True(RunUntil(() => submitted == friendcode, 300));
		// Entering a friend's code gives the new user one present.
		Assert.Equal(presents + 1, WebAPI._HomeInfoData.present_num);
		Assert.True(Closed<FriendcodeInputDialog>());

		// Entered once, a second code is refused (the server's code, left to WebAPI's message dialog).
		FriendcodeInputDialog.LoadAndShow(Parent());
		input = Shown<FriendcodeInputDialog>();
		Util.FindAndGetComponent<UIInput>(input.gameObject, "code/Label").value = friendcode;
		// The submit callback is set after showing, as the dialog here is opened without a setup
		// action.
		input.onSubmit = c => submitted = c;
		Press(input.gameObject, "btn_ok");
		// After one accepted code, any further code gets FriendCodeUsed.
		Assert.Equal(WebAPIStatus.Message(WebAPIStatus.CODE.FriendCodeUsed), Message<MessageDialog>("LabelMessage"));
		NoErrors();
	}
}
