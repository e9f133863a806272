// The present box: HomeStage.ShowPresentBoxDialog opens PresentBoxDialog, which lists the box (/present/list)
// and takes one present (a row's button) or all of them (/present/get) with the refresh calls beside, showing the count
// left; the home's onGetPresent then takes the user data in and shows it.
using System.Linq;
using Game;
using Prirerex;
using UnityEngine;
using Xunit;
using static TempleTests;

public class PresentTests : MapTest
{
	[Fact]
	public void OnePresentThenAllAreTakenIntoTheHomesUserData()
	{
		HomeStage stage = Home();
		WebAPIResponse.UserInfoData before = UserData.userData.data;
		stage.ShowPresentBoxDialog();
		PresentBoxDialog box = Shown<PresentBoxDialog>();
		UILabel count = Util.FindAndGetComponent<UILabel>(box.gameObject, "countItem/labelItemName");
		UIButton all = Util.FindAndGetComponent<UIButton>(box.gameObject, "Button/ButtonAllGet");
		PresentItemView[] rows = box.GetComponentsInChildren<PresentItemView>();
		Assert.Equal(WebAPI._PresentListData.present_list.Count, rows.Length);
		Assert.Equal("  3", count.text);
		Assert.True(all.isEnabled);

		// One present: the skulls.
		PresentItemView skulls = rows.Single(r => r.GetParam().item_type == (int)GameManager.ItemType.KingDokuro);
		Press(skulls.gameObject, "ButtonPresentGet");
		Assert.True(RunUntil(() => count.text == "  2" && UserData.userData.data != before, 300));
		Assert.Equal(2, box.GetComponentsInChildren<PresentItemView>().Length);
		Assert.Equal(before.user_dokuro + skulls.GetParam().item_num, UserData.userData.data.user_dokuro);
		Assert.Equal(UserData.userData.data.user_dokuro.ToString(), Util.FindAndGetComponent<UILabel>(stage.gameObject, "UI Main/HomeUI_Main/info_dokuro/Label_cnt").text);
		Assert.Equal(2, UserData.userData.home_info_data.present_num);

		// All the rest: the box is empty.
		WebAPIResponse.UserInfoData one = UserData.userData.data;
		Press(box.gameObject, "Button/ButtonAllGet");
		Assert.True(RunUntil(() => count.text == "  0" && UserData.userData.data != one, 300));
		Assert.True(box.transform.Find("LabelPresentZero").gameObject.activeSelf);
		Assert.Equal(before.user_dokuro_gold + 5, UserData.userData.data.user_dokuro_gold);
		Assert.Equal(before.user_ticket1 + 1, UserData.userData.data.user_ticket1);
		Assert.Equal(0, UserData.userData.home_info_data.present_num);

		// Back at the home, the float shows again; opened again, the empty box offers no claim-all.
		Press(box.gameObject, "Button/ButtonBack");
		Assert.True(stage.transform.Find("UI Main/HomeUI_Main/float").gameObject.activeSelf);
		Assert.True(RunUntil(() => box == null, 60));
		stage.ShowPresentBoxDialog();
		Assert.False(Util.FindAndGetComponent<UIButton>(Shown<PresentBoxDialog>().gameObject, "Button/ButtonAllGet").isEnabled);
		Assert.Empty(errors.ToString().Split('\n').Where(l => l.StartsWith("[") && !l.Contains("path:Dialog parent:/DialogCamera")));
	}
}
