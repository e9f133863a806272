// The prefab views of the out-game dialogs and panels (resources/UI, Loading, Scene, Tutorial): each opens
// through its own class as its job opens it, with the state of that job, and answers one button.
using System.Linq;
using System.Reflection;
using Game;
using UnityEngine;
using Xunit;

public class OutGameUIViewTests : MapTest
{
	// Nothing logged as an error but WebAPI.ShowWaitDialog's lookup of a wait dialog it may not have made yet.
	void NoError()
	{
		Assert.Empty(errors.ToString().Split('\n').Where(l => l.StartsWith("[") && !l.Contains("path:Dialog parent:/DialogCamera")));
	}

	public override void Dispose()
	{
		TutorialManager.destroy();
		base.Dispose();
	}

	[Fact]
	public void TheHomesDialogsOpenAndAnswerTheirButtons()
	{
		// An advert page (HomeStage._Advertise_inner, after /announce/advertise): the check is kept with the time.
		HomeTests.Call(api => api.AnnounceAdvertise(0, 1000));
		CmDialog cm = CmDialog.create();
		cm.SetParamAndShow(WebAPI.apiURL + "/advertise/1.png", 1, 1, false, Parent());
		Assert.True(RunUntil(() => cm.GetComponent<Prirerex.Dialog>().state == Prirerex.Dialog.State.Show, 300));
		Press(cm, "Buttons/ButtonCheck");
		Press(cm, "Buttons/ButtonOK");
		Assert.NotEmpty(PlayerPrefs.GetString("CmCheck", string.Empty));

		// The temple's level-up notice (two buttons) and the three-button prompt.
		CommonDialog.BUTTON? pressed = null;
		CommonDialog common = CommonDialog.ShowDialog();
		common.SetCloseAction(b => pressed = b);
		Press(common, "ButtonOK");
		Assert.Equal(CommonDialog.BUTTON.YES, pressed);
		RunUntil(() => common == null, 30);
		common = CommonDialog.ShowDialog(true, 3);
		common.SetCloseAction(b => pressed = b);
		Press(common, "ButtonNo");
		Assert.Equal(CommonDialog.BUTTON.NO, pressed);

		NoError();
	}

	[Fact]
	public void TheNameDialogTrimsTheNameAndTheGrayOutDarkensBehindTheSkits()
	{
		// The debug login's name entry (TitleTask.OnLoginInputDebugLoginName).
		string name = null;
		NameDialog dialog = NameDialog.MakeDialog();
		dialog.onSubmit += s => name = s;
		dialog.Show(Parent(), "user");
		UIInput input = Prirerex.Util.FindAndGetComponent<UIInput>(dialog.gameObject, "Name/Label");
		input.value = "　 ";
		Assert.False(Prirerex.Util.FindAndGetComponent<UIButton>(dialog.gameObject, "ButtonOK").isEnabled);
		input.value = " yuba ";
		Press(dialog, "ButtonOK");
		Assert.Equal("yuba", name);

		// QuestStartSkitCtl.Ready's backdrop.
		GrayOutDialog gray = GrayOutDialog.MakeDialog();
		gray.SetAlpha(1);
		gray.Show(Parent());
		Vector3 place = gray.transform.localPosition;
		RunUntil(() => false, 30);
		Assert.Equal(place, gray.transform.localPosition);
		gray.HideAndDestroy();
		Assert.True(RunUntil(() => gray == null, 120));
		NoError();
	}

	[Fact]
	public void TheConversationBringsInTheFirstPrayerAndTakesAClick()
	{
		// As RevelationDialog.PrayerComment does it.
		GameObject panel = new GameObject("RevelationDialog");
		panel.AddComponent<UIPanel>();
		Conversation conversation = Conversation.create();
		conversation.SetParent(panel);
		bool shown = false, clicked = false;
		conversation.Speak(false, false, GameData.prayerParam[0].param.user_prayers_id, () => clicked = true, () => shown = true);
		Assert.True(RunUntil(() => shown, 300));
		Prirerex.Util.FindAndGetComponent<UIEventListener>(conversation.gameObject, "character/right_prayer").onClick(null);
		Assert.True(clicked);
		NoError();
	}

	// Makes the objects of path under parent (null: a root object) that are not there yet; returns the last.
	static GameObject Make(GameObject parent, string path)
	{
		foreach (string name in path.Split('/'))
		{
			Transform child = parent != null ? parent.transform.Find(name) : null;
			if (child == null)
			{
				child = new GameObject(name).transform;
				child.parent = parent != null ? parent.transform : null;
			}
			parent = child.gameObject;
		}
		return parent;
	}

	// The home scene's root, as the scene load brings it: what HomeStage's menus look up.
	static HomeStage HomeScene()
	{
		GameObject home = Make(null, "Home");
		Make(home, "UI Main/HomeUI_Main/float");
		Make(home, "UI Effect/DialogParent").AddComponent<Prirerex.DialogParent>();
		Make(home, "UI Effect/ModalPanel");
		GameObject bg = Prirerex.Util.ResourceInstantiate<GameObject>("Scene/HomeBackgrounds/HomeBackgrounds_HomeBG");
		bg.name = "HomeBackgrounds_HomeBG";
		bg.transform.parent = Make(home, "HomeBG").transform;
		return home.AddComponent<HomeStage>();
	}

	[Fact]
	public void TheHomesMenuOpensItsDialogAndTheTutorialRaisesTheTemple()
	{
		// In the tutorial's home (outside it the menus also end the talk of the scene's conversation).
		TutorialManager.create();
		HomeStage stage = HomeScene();
		typeof(HomeStage).GetMethod("InitEtcMenu", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(stage, null);
		GameObject menu = GameObject.Find("home_etcmenu(Clone)");
		Press(menu.transform, "menu/btn3/volume");
		Assert.NotNull(Object.FindObjectsOfType<OptionDialog>().SingleOrDefault());

		// The tutorial's evolution (command pyramidevolution) starts from the level before the raise.
		stage.TutorialPyramidDialog();
		HomeBackgrounds evolution = Object.FindObjectsOfType<HomeBackgrounds>().Last();
		UILabel level = Prirerex.Util.FindAndGetComponent<UILabel>(evolution.gameObject, "HomeBGUIRoot/HomeBGUI/DedicateInfo/Info/info_pyraamidlv/Label_lv");
		Assert.Equal((UserData.userData.data.pyramid_level - 1).ToString(), level.text);
		NoError();
	}

	[Fact]
	public void TheTutorialsMessageTargetAndPartyHintsFollowTheScript()
	{
		// The tutorial's message box opens under "UI Effect"; the party hint goes on the object the step names.
		Make(null, "UI Effect/DialogParent").AddComponent<Prirerex.DialogParent>();
		Make(null, "WarriorsAbility");
		bool end = false;
		TutorialCommand.ExecScript("messagepos 0 -200\ntargetarrowpos 0 0 90\ntargetpos 0 0\npartyset 4 1\nmessage normal hello", () => end = true);
		TutorialMessageDialog dialog = null;
		Assert.True(RunUntil(() => (dialog = Object.FindObjectsOfType<TutorialMessageDialog>().SingleOrDefault()) != null && dialog.transform.Find("NextIndicator").gameObject.activeSelf, 300));
		Assert.True(dialog.arrow.gameObject.activeSelf);
		Assert.True(GameObject.Find("WarriorsAbility/Tutorial_PartySet(Clone)/Tutorial4").activeSelf);
		Press(dialog, "ButtonNext");
		Assert.True(end);
		NoError();
	}
}
