// The browser callbacks: Root.callback(json) dispatches GetUserID (/user/login/dmm, /user/info),
// ResetSession (/user/session/refresh), GetUserInfo and payment_item (/payment/dmm/execute -> PaymentItemCall's result).
using Game;
using UnityEngine;
using Xunit;

public class CallbackTests : GameTest
{
	/// <summary>
	/// Every test dispatches through Root.Get(), so the root is set up from LogoTask and given
	/// three frames before any callback is sent.
	/// </summary>
	public CallbackTests()
	{
		Root.Initialize(typeof(LogoTask));
		PlayerLoop.Run(3);
	}

	/// <summary>
	/// Root.use_dmm and server.PaymentAllowed are static and shared between tests, so they go back
	/// to browser login off and payment refused.
	/// </summary>
	public override void Dispose()
	{
		Root.use_dmm = false;
		server.PaymentAllowed = false;
		base.Dispose();
	}

	/// <summary>
	/// The browser's message is a CallbackParam whose param is itself a JSON string, serialized
	/// whole by Newtonsoft as Root.callback expects it.
	/// </summary>
	static void Callback(string func, string param)
	{
		Root.Get().callback(Newtonsoft.Json.JsonConvert.SerializeObject(new Root.CallbackParam { func = func, param = param }));
	}

	static string PortalLogin(string portalId)
	{
		// Emptied first so the wait below ends only when the GetUserID login has written the new
		// account's name.
		WebAPI.user_unique_name = string.Empty;
		Callback("GetUserID", "{\"user_id\":\"" + portalId + "\",\"token\":\"t1\"}");
		Assert.True(RunUntil(() => WebAPI.user_unique_name != string.Empty, 600));
		return WebAPI.user_unique_name;
	}

	[Fact]
	public void GetUserIDLogsThePortalUserInAndClearsTheSavedDataOfAnotherUser()
	{
		// Saved data of a different user, which a login as another portal user must clear.
		PlayerPrefs.SetString("user_unique_name", "someone");
		PlayerPrefs.SetString("yuba.android_login_key", "uuid:someone");
		// In the browser GameLogin waits for this callback.
		Root.use_dmm = true;
		WebAPI.user_unique_name = string.Empty;
		bool loggedIn = false;
		new GameLogin().Login(() => loggedIn = true);
		// Without the callback the login is still waiting after five frames.
		PlayerLoop.Run(5);
		Assert.False(loggedIn);

		string name = PortalLogin("1001");
		Assert.True(RunUntil(() => loggedIn, 5));
		Assert.Equal("1001", server.FindUser(name).dmm_id);
		Assert.Equal(name, PlayerPrefs.GetString("user_unique_name"));
		Assert.Equal(string.Empty, PlayerPrefs.GetString("yuba.android_login_key"));

		// The same portal user again: the same account, its saved data kept.
		PlayerPrefs.SetInt("prologue_flag", 1);
		Assert.Equal(name, PortalLogin("1001"));
		Assert.Equal(1, PlayerPrefs.GetInt("prologue_flag", 0));
	}

	[Fact]
	public void ResetSessionReplacesTheSessionKeyAndGetUserInfoReadsTheUserAgain()
	{
		string name = PortalLogin("1002");
		string old = WebAPI.session_key;
		Callback("ResetSession", "");
		Assert.True(RunUntil(() => WebAPI.session_key != old, 300));
		Assert.Equal(server.FindUser(name).session_key, WebAPI.session_key);

		WebAPI._UserInfoData = null;
		Callback("GetUserInfo", "");
		Assert.True(RunUntil(() => WebAPI._UserInfoData != null, 300));
		Assert.Equal(name, WebAPI._UserInfoData.user_unique_name);
	}

	[Theory]
	[InlineData(false, true, -1)]   // unpaid (the default): the server refuses, the caller hears nothing
	[InlineData(true, false, 1)]    // the browser reports a cancel
	[InlineData(true, true, 0)]     // paid: the purchase is kept and the user data read again
	public void PaymentItemReportsTheBrowsersPaymentAndPassesTheResultToPaymentItemCall(bool allowed, bool paid, int expected)
	{
		// Each case gets its own portal id, e.g. expected -1 gives "2-1" and 0 gives "20", so each
		// has its own account and payment list.
		string name = PortalLogin("2" + expected);
		server.PaymentAllowed = allowed;
		string sku = "sku0";
		if (allowed)
		{
			bool reserved = false;
			WebAPI api = new WebAPI();
			api.PaymentDmmReserve(1, 1);
			api.RequestAllEnd(() => reserved = true);
			Assert.True(RunUntil(() => reserved, 300));
			sku = WebAPI._PaymentDmmReserveData.sku_id;
		}
		// Stays -1 when the refused payment never calls back, which is what the first case
		// expects.
		int status = -1;
		Root.Get().PaymentItemCall(sku, new WebAPIData.MasterArticleList { charge_article_name = "gold" }, 1, n => status = n);
		Callback("payment_item", "{\"result\":" + (paid ? "true" : "false") + ",\"sku_id\":\"" + sku + "\",\"payment_id\":\"pay-" + name + "\"}");

		// Not asserted here, since in the refused case status never rises and the wait simply runs
		// out.
		RunUntil(() => status >= 0, 120);
		Assert.Equal(expected, status);
		Assert.Equal(expected == 0 ? 1 : 0, server.FindUser(name).payment_list.Count);
		Assert.Equal((int)server.FindUser(name).info["user_dokuro_gold"], UserData.userData.data.user_dokuro_gold);
	}
}
