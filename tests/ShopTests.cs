// The shop: PurchaseBootstrap at login, DmmItemListController over DmmItemListData (the article list and its
// rules: the gold limit, the purchase count), and a purchase through PaymentMobile/AndroidPurchase:
// /payment/android/reserve, the store plug-in stand-in, /payment/android/execute. Unpaid unless the test allows it.
using System.Linq;
using Game;
using UnityEngine;
using Xunit;

public class ShopTests : GameTest
{
	readonly DmmItemListController controller = new DmmItemListController();

	public ShopTests()
	{
		PurchaseBootstrap.Get().Clear();
		HomeTests.Login();
		UserData.userData.SetUserData(WebAPI._UserInfoData);

		// As TitleTask starts it after the login.
		PurchaseBootstrap.Get().Start();
		Assert.True(RunUntil(() => PurchaseBootstrap.Get().isInitialized, 300));
	}

	public override void Dispose()
	{
		Root.use_dmm = false;
		server.PaymentAllowed = false;
		PfNativePlugins.PurchasePlugin.Get().paymentAllowed = false;
		controller.Clear();
		base.Dispose();
	}

	// The shop as the home screen opens it; returns its list dialog.
	DmmItemListDialog Open()
	{
		controller.Show(ErrorMessageUI.Get().dialogParent);
		DmmItemListDialog dialog = null;
		Assert.True(RunUntil(() => (dialog = Object.FindObjectsOfType<DmmItemListDialog>().FirstOrDefault()) != null, 300));
		return dialog;
	}

	static void Select(DmmItemListDialog dialog, string id)
	{
		dialog.OnSelectItem(GeneDB.MasterArticle.table.Single(a => a.charge_article_item_id == id));
	}

	static bool Shows(string text)
	{
		return Object.FindObjectsOfType<MessageDialog>().Any(d => d.text.Contains(text));
	}

	[Fact]
	public void TheShopListsTheArticlesAndTheStoreLeavesAPurchaseUnpaidByDefault()
	{
		// The server takes the reservation; the store plug-in, as it answers by default, does not pay.
		server.PaymentAllowed = true;
		DmmItemListDialog dialog = Open();
		Assert.Equal(4, Object.FindObjectsOfType<DmmItemListItem>().Count(i => i.gameObject.activeInHierarchy));

		Select(dialog, "gold_100");
		Assert.True(RunUntil(() => Shows("(103)"), 300));
		GameServerStandIn.ServerUser user = server.FindUser(WebAPI.user_unique_name);
		Assert.Single(user.reservations.Properties());
		Assert.Empty(user.payment_list);

		// The shop can't be set up again until the app restarts.
		PurchaseBootstrap.Get().Clear();
		PurchaseBootstrap.Get().Start();
		Assert.False(PurchaseBootstrap.Get().isInitialized);
		Assert.True(Shows("(101)"));
	}

	[Fact]
	public void APaidPurchaseIsReportedAndAOneTimeArticleLeavesTheList()
	{
		server.PaymentAllowed = true;
		PfNativePlugins.PurchasePlugin.Get().paymentAllowed = true;
		DmmItemListDialog dialog = Open();

		Select(dialog, "gold_once");
		DmmItemConfirmDialog confirm = null;
		Assert.True(RunUntil(() => (confirm = Object.FindObjectsOfType<DmmItemConfirmDialog>().FirstOrDefault()) != null, 300));
		Assert.Equal(3, (int)server.FindUser(WebAPI.user_unique_name).payment_list.Single()["charge_article_id"]);
		Assert.False(DmmItemListData.purchaseErrorFlg);
		Prirerex.Util.Find(confirm.gameObject, "Button/btn_ok").SendMessage("OnClick");
		PlayerLoop.Run(2);
		Assert.Equal(3, Object.FindObjectsOfType<DmmItemListItem>().Count(i => i.gameObject.activeInHierarchy));

		// The store holds nothing unconsumed: the next check finds no purchase to recover.
		string found = null;
		PaymentMobile.GetInstance().CheckPurchase(m => found = m, (e, c, m) => found = e);
		Assert.Equal("SUCCESS", found);
	}

	[Fact]
	public void InTheBrowserThePurchaseIsReservedAndEndsWithThePortalsPayment()
	{
		Root.use_dmm = true;
		server.PaymentAllowed = true;
		Select(Open(), "gold_500");
		GameServerStandIn.ServerUser user = server.FindUser(WebAPI.user_unique_name);
		Assert.True(RunUntil(() => user.reservations.Count == 1, 300));

		// The portal's page reports the payment through Root.callback.
		string sku = user.reservations.Properties().Single().Name;
		string paid = "{\"result\":true,\"sku_id\":\"" + sku + "\",\"payment_id\":\"p-" + sku + "\"}";
		Root.Get().callback(Newtonsoft.Json.JsonConvert.SerializeObject(new Root.CallbackParam { func = "payment_item", param = paid }));
		Assert.True(RunUntil(() => Object.FindObjectsOfType<DmmItemConfirmDialog>().Any(), 300));
		Assert.Equal(2, (int)user.payment_list.Single()["charge_article_id"]);
	}

	[Theory]
	[InlineData("gold_100", 9999, false)]
	[InlineData("gold_100", 10000, true)]
	[InlineData("warrior_slot", 10000, false)]
	public void GoldIsRefusedOnceTheBalanceReachesTheLimit(string id, int gold, bool refused)
	{
		// The balance as the server reports it.
		server.FindUser(WebAPI.user_unique_name).info["user_dokuro_gold"] = gold;
		HomeTests.Call(api => api.UserInfo());
		UserData.userData.SetUserData(WebAPI._UserInfoData);

		Select(Open(), id);
		Assert.True(RunUntil(() => Shows("購入限度") || Shows("(103)"), 300));
		Assert.Equal(refused, Shows("購入限度10,000個"));
		// A refused article never reaches the store (the purchase, unpaid, ends in the reboot message).
		Assert.Equal(!refused, Shows("(103)"));
	}
}
