// Job 9, rewards and codes: the reward calls of the home's pop-ups (AchievementBalloon/AchievementDialog,
// RevelationDialog, the friend reward and friend achievement dialogs, ReviewDialog), SerialcodeDialog's campaign code
// and the friend codes of FriendcodeDialog/FriendcodeInputDialog. A reward taken becomes presents in the box.
using Game;
using UnityEngine;
using Xunit;

public class RewardTests : GameTest
{
	static void LoadLists()
	{
		HomeTests.Login();
		HomeTests.Call(api =>
		{
			api.HomeInfo();
			api.OrdealList(0, 1000);
			api.AchievementList(0, 1000);
			api.FriendRewardList(0, 1000);
			api.FriendAchievementList(0, 1000);
		});
	}

	[Fact]
	public void ReachedRewardsAreTakenIntoThePresentBox()
	{
		LoadLists();
		int presents = WebAPI._HomeInfoData.present_num;

		// RevelationDialog.Show: one present a reward item.
		WebAPIData.OrdealList ordeal = WebAPI._OrdealListData.ordeal_list.Find(o => o.status == 2);
		HomeTests.Call(api => api.OrdealReward(ordeal.user_ordeal_id));
		int items = (ordeal.reward1_item_type > 0 ? 1 : 0) + (ordeal.reward2_item_type > 0 ? 1 : 0);
		Assert.Equal(presents + items, WebAPI._OrdealRewardData.present_num);

		// AchievementBalloon: the badge takes the answer's count.
		WebAPIData.AchievementList achievement = WebAPI._AchievementListData.achievement_list.Find(a => a.status == 2);
		HomeTests.Call(api => api.AchievementReward(achievement.user_achievements_id));
		Assert.True(WebAPI._AchievementRewardData.present_num > WebAPI._OrdealRewardData.present_num);

		// The friend reward and friend achievement dialogs.
		WebAPIData.FriendRewardList friendReward = WebAPI._FriendRewardListData.friend_reward_list.Find(r => r.status == 2);
		WebAPIData.FriendAchievementList friendAchievement = WebAPI._FriendAchievementListData.friend_achievement_list.Find(a => a.status == 2);
		HomeTests.Call(api => api.FriendRewardGet(friendReward.user_friend_reward_id));
		HomeTests.Call(api => api.FriendAchievementGet(friendAchievement.user_friend_achievements_id));
		Assert.Equal(WebAPI._FriendRewardGetData.present_num + 1, WebAPI._FriendAchievementGetData.present_num);

		// ReviewDialog: asking for the review reaches the review achievement.
		HomeTests.Call(api => api.ExecuteAchievementReview());
		HomeTests.Call(api => { api.AchievementList(0, 1000); api.HomeInfo(); api.PresentList(0, 1000); });
		Assert.Equal(2, WebAPI._AchievementListData.achievement_list.Find(a => a.is_review_leading == 1).status);
		Assert.Equal(3, WebAPI._AchievementListData.achievement_list.Find(a => a.user_achievements_id == achievement.user_achievements_id).status);
		Assert.Equal(WebAPI._PresentListData.present_list.Count, WebAPI._HomeInfoData.present_num);
		Assert.Equal(WebAPI._FriendAchievementGetData.present_num, WebAPI._HomeInfoData.present_num);
	}

	[Fact]
	public void ACampaignCodeGivesItsPresentsOnceAndAWrongOneIsRefused()
	{
		HomeTests.Login();
		// SerialcodeDialog.OnBtnOK's batch; its error function handles the code's own errors.
		HomeTests.Call(api => { api.ExecuteCampaignCode("STANDIN001"); api.HomeInfo(); });
		Assert.Equal(WebAPI._ExecuteCampaignCodeData.present_num, WebAPI._HomeInfoData.present_num);
		Assert.Equal(1, WebAPI._ExecuteCampaignCodeData.present_count);

		int code = 0;
		Assert.Null(HomeTests.Refused(api => { api.ExecuteCampaignCode("STANDIN001"); api.HomeInfo(); }, c => { code = c; return true; }));
		Assert.Equal((int)WebAPIStatus.CODE.CampaignCodeUsed, code);
		Assert.Null(HomeTests.Refused(api => { api.ExecuteCampaignCode("NOSUCHCODE"); api.HomeInfo(); }, c => { code = c; return true; }));
		Assert.Equal((int)WebAPIStatus.CODE.CampaignCodeMistake, code);
	}

	[Fact]
	public void AFriendsCodeGivesAPresentOnceAndTheUsersOwnIsRefused()
	{
		// FriendcodeDialog shows the first user's code.
		HomeTests.Login();
		HomeTests.Call(api => api.FriendCodeGet());
		string friendcode = WebAPI._FriendCodeGetData.friendcode;
		Assert.NotEmpty(friendcode);

		// A second user (a new device) enters it in FriendcodeInputDialog.
		PlayerPrefs.DeleteAll();
		HomeTests.Login();
		HomeTests.Call(api => api.HomeInfo());
		int presents = WebAPI._HomeInfoData.present_num;
		HomeTests.Call(api => api.FriendCodeGet());
		int code = 0;
		HomeTests.Refused(api => api.FriendCodePut(WebAPI._FriendCodeGetData.friendcode), c => { code = c; return true; });
		Assert.Equal((int)WebAPIStatus.CODE.FriendCodeMistake, code);

		HomeTests.Call(api => api.FriendCodePut(friendcode));
		Assert.Equal(presents + 1, WebAPI._FriendCodePutData.present_num);
		HomeTests.Refused(api => api.FriendCodePut(friendcode), c => { code = c; return true; });
		Assert.Equal((int)WebAPIStatus.CODE.FriendCodeUsed, code);
	}
}
