// The gacha: GachaDialog's buttons -> /gacha/start -> GachaTask (filled by the dialog, entered through the
// loading task; GachaLogic made ready by its fleet task) -> the end report (/gacha/end, /prayer/list); its rate buttons
// (GachaProbability, /text/message).
using System.Linq;
using Game;
using UnityEngine;
using ValriNex;
using Xunit;

public class GachaTests : MapTest
{
	public override void Dispose()
	{
		GachaLogic.Clear();
		base.Dispose();
	}

	// GachaDialog's draw button for n (1, 5, or 10 for the ticket draw); the confirm dialog it opens, or null.
	static GachaConfirmDialog Draw(GachaDialog dialog, int n)
	{
		dialog.Show(Parent());
		Press(dialog, "gacha/GachaGrid/" + (n == 10 ? "GachaDC1" : "Gacha" + n) + "/ok/btn_gacha");
		return Object.FindObjectsOfType<GachaConfirmDialog>().SingleOrDefault();
	}

	[Fact]
	public void ADrawFillsTheGachaTaskAndReportsItsEnd()
	{
		Press(Draw(GachaDialog.create(), 1), "ConfirmMessage/btn_OK");
		GachaTask gacha = Root.Get().taskRootNode.GetChild<GachaTask>();
		// The loading task brings GachaTask in; its fleet task makes GachaLogic ready with what the dialog filled in.
		Assert.True(RunUntil(() => GachaLogic.nowBusy, 300), "GachaLogic made ready");
		Assert.Equal(WebAPI._GachaStartData.candidate_count, GachaLogic.status.prayerInfoList.Count);
		Assert.Same(gacha.fighterInfo, GachaLogic.status.fighterInfo);
		Assert.IsType<LogoTask>(gacha.nextTask);
		// GachaReady ends once the fighter, prayers, sounds and effects are loaded (the fleet scene comes next).
		var loadStatus = typeof(GachaTask).GetField("loadStatus", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
		Assert.True(RunUntil(() => loadStatus.GetValue(gacha).ToString() == "LoadEnd", 900), "gacha assets loaded");

		// The result task's end report: /gacha/end and the new prayer list.
		bool ended = false;
		int before = UserData.userData.prayerList.Count;
		UserData.userData.prayerList = null;
		PrayerInfo rescued = GachaLogic.status.prayerInfoList[0];
		gacha.gachaEndReport(new[] { rescued }, () => ended = true);
		Assert.True(RunUntil(() => ended, 300));
		Assert.Same(WebAPI._PrayerListData.prayer_list, UserData.userData.prayerList);
		Assert.Equal(before + 1, UserData.userData.prayerList.Count);
		Assert.Equal(WebAPI._GachaStartData.candidate_list.Single(c => c.candidate_id == rescued.candidateID).master_prayer_id, UserData.userData.prayerList.Last().master_prayer_id);
		Assert.Equal(1, PlayerPrefs.GetInt("tutorial_end_flag", 0));
	}

	// The collection may overflow its size by the setting's allowance; the ticket draw counts as one prayer.
	[Theory]
	[InlineData(5, true)]
	[InlineData(10, false)]
	public void ADrawThatWouldOverfillTheCollectionIsRefused(int n, bool refused)
	{
		UserData user = UserData.userData;
		user.data.user_prayer_max = user.prayerList.Count + 1 - user.data.user_prayer_charge_add - GameData.GetSetting().user_prayer_over_limit;
		GachaConfirmDialog confirm = Draw(GachaDialog.create(), n);
		Assert.Equal(refused, confirm == null);
		CommonMessageDialog limit = Object.FindObjectsOfType<CommonMessageDialog>().SingleOrDefault();
		Assert.Equal(refused, limit != null && limit.transform.Find("common_prayerlimit").gameObject.activeSelf);
	}

	[Fact]
	public void ARedirectDrawTakesTheQuestCandidatesAndStartsAtTheResult()
	{
		GachaDialog.create().SetContinue(true);
		GachaTask gacha = Root.Get().taskRootNode.GetChild<GachaTask>();
		Assert.True(RunUntil(() => GachaLogic.nowBusy, 600), "GachaLogic made ready");
		Assert.True(gacha.redirectResult);
		Assert.IsType<HomeTask>(gacha.nextTask);
		Assert.Equal(WebAPI._QuestPrayerCandidateData.candidate_count, GachaLogic.status.prayerInfoList.Count);
	}

	// GachaDialog's rate buttons: the draws' rates (text message 10: the latest row that has started) and the ticket
	// draw's (text message 11, GachaProbability2's layout); each dialog closes by its button.
	[Fact]
	public void TheRateButtonsShowTheRatesThatHaveStartedAndTheTicketRates()
	{
		GachaDialog gacha = GachaDialog.create();
		gacha.Show(Parent());
		Assert.Equal("SSR 5%", Rates(gacha, "link/btn_rarity", "SSR/label1"));
		Assert.Equal("UR 3%", Rates(gacha, "link/btn_dcrarity", "UR/label1"));
		Assert.DoesNotContain(errors.ToString().Split('\n'), l => l.StartsWith("[") && !l.Contains("path:Dialog parent:/DialogCamera"));
	}

	static string Rates(GachaDialog gacha, string button, string label)
	{
		Press(gacha, button);
		GachaProbability rates = Object.FindObjectsOfType<GachaProbability>().Single();
		UILabel text = Prirerex.Util.FindAndGetComponent<UILabel>(rates.gameObject, label);
		Assert.True(RunUntil(() => !string.IsNullOrEmpty(text.text), 300));
		Press(rates, "UI/Button/btn_close");
		Assert.True(RunUntil(() => rates == null, 120));
		return text.text;
	}

	// One or two candidates rescue one prayer, so the result's confirmation opens on the first pick.
	[Theory]
	[InlineData(1)]
	[InlineData(2)]
	public void OneOrTwoCandidatesRescueOnePrayer(int candidates)
	{
		BattleTests.LoadTables();
		ActionData data = new ActionData();
		GachaLogic.Initialize();
		GachaLogic.Ready(data.MakeFighterInfo("1_YUBA", FighterPlace.First), Enumerable.Range(0, candidates).Select(i => data.MakePrayerInfo("PRAYER1", -1)).ToList());
		Assert.Equal(1, GachaLogic.status.rescurePrayerCount);
		ActionTableUtil.Clear();
	}
}
