// Job 8, the present box: PresentBoxDialog lists the box (/present/list) and takes one present or all of them
// (/present/get) with the refresh calls it sends beside; HomeStage's onGetPresent then takes in the user data.
using System.Collections.Generic;
using Game;
using Xunit;

public class PresentTests : GameTest
{
	static List<WebAPIData.PresentList> Box()
	{
		HomeTests.Call(api => api.PresentList(0, 1000));
		return WebAPI._PresentListData.present_list;
	}

	static void OnGetPresent()
	{
		// HomeStage.ShowPresentBoxDialog's onGetPresent.
		HomeTests.Call(api => { api.UserInfo(); api.HomeInfo(); });
		UserData.userData.SetUserData(WebAPI._UserInfoData);
		UserData.userData.SetHomeInfoData(WebAPI._HomeInfoData);
	}

	[Fact]
	public void TakingOnePresentMovesItFromTheBoxIntoTheUserData()
	{
		HomeTests.Login();
		OnGetPresent();
		int dokuro = UserData.userData.data.user_dokuro;
		List<WebAPIData.PresentList> box = Box();
		WebAPIData.PresentList skulls = box.Find(p => p.item_type == (int)GameManager.ItemType.KingDokuro);

		// OnPresentGet's batch.
		HomeTests.Call(api =>
		{
			api.PresentGet(0, skulls.user_present_box_id);
			api.UserInfo();
			api.WarriorList(1, 0, 1000);
			api.PrayerList(0, 0, 1000);
			api.PresentList(0, 1000);
		});
		Assert.Equal(box.Count - 1, WebAPI._PresentListData.present_list.Count);
		Assert.DoesNotContain(WebAPI._PresentListData.present_list, p => p.user_present_box_id == skulls.user_present_box_id);
		OnGetPresent();
		Assert.Equal(dokuro + skulls.item_num, UserData.userData.data.user_dokuro);
		Assert.Equal(box.Count - 1, UserData.userData.home_info_data.present_num);
	}

	[Fact]
	public void TakingAllEmptiesTheBoxAndEveryPresentArrives()
	{
		HomeTests.Login();
		OnGetPresent();
		WebAPIResponse.UserInfoData before = UserData.userData.data;
		int prev_count = Box().Count;

		// The claim-all button's batch: mode 1 with no id.
		HomeTests.Call(api =>
		{
			api.PresentGet(1, string.Empty);
			api.PresentList(0, 1000);
			api.UserInfo();
			api.WarriorList(1, 0, 1000);
			api.PrayerList(0, 0, 1000);
		});
		// None left over, so no "could not be received" message; the count dropped, so onGetPresent runs.
		Assert.Empty(WebAPI._PresentListData.present_list);
		Assert.True(prev_count - WebAPI._PresentListData.present_list.Count > 0);
		OnGetPresent();
		WebAPIResponse.UserInfoData after = UserData.userData.data;
		Assert.True(after.user_dokuro > before.user_dokuro);
		Assert.True(after.user_dokuro_gold > before.user_dokuro_gold);
		Assert.Equal(before.user_ticket1 + 1, after.user_ticket1);
		Assert.Equal(0, UserData.userData.home_info_data.present_num);
	}

	[Fact]
	public void APresentAlreadyTakenIsRefusedAndTheBoxStays()
	{
		HomeTests.Login();
		List<WebAPIData.PresentList> box = Box();
		string id = box[0].user_present_box_id;
		HomeTests.Call(api => api.PresentGet(0, id));

		// The dialog sets no error function: the message dialog shows the code's text.
		Assert.Equal(WebAPIStatus.Message(WebAPIStatus.CODE.UnknownUserPresent), HomeTests.Refused(api => api.PresentGet(0, id)));
		Assert.Equal(box.Count - 1, Box().Count);
	}
}
