// The tutorial: TutorialManager reads Tutorial/Script/Tutorial.csv and plays its chapters'
// scripts as TutorialCommand steps; in tutorial mode WebAPI takes answers from WebAPIRecord first.
using System.Collections.Generic;
using Game;
using Xunit;

public class TutorialTests : GameTest
{
	static bool Login()
	{
		HomeTests.Call(api => api.DebugUserCreate("tutorial", 1, 2));
		return WebAPI.session_key.Length > 0;
	}

	static int ServerTutorialNo()
	{
		HomeTests.Call(api => api.TutorialGet());
		return WebAPI._TutorialGetData.tutorial_no;
	}

	public override void Dispose()
	{
		TutorialManager.destroy();
		WebAPI.apimode = WebAPI.MODE.normal;
		WebAPIRecord.apidata = null;
		WebAPIRecord.point = null;
		base.Dispose();
	}

	/// <summary>As TitleTask starts the tutorial at the server's tutorial_no.</summary>
	static TutorialManager Start()
	{
		WebAPI.apimode = WebAPI.MODE.tutorial;
		TutorialManager manager = TutorialManager.create();
		manager.InitTutorial();
		manager.StartTutorial(WebAPI._LoginData.tutorial_no);
		return manager;
	}

	/// <summary>Raises the screens' events in turn, then waits for the chapter's savepoint.</summary>
	bool RaiseThenSaved(int next, params string[] events)
	{
		WebAPI._ExecuteTutorialSaveData = null;
		foreach (string name in events)
		{
			Assert.Null(WebAPI._ExecuteTutorialSaveData);
			TutorialManager.OnEvent(name);
		}
		return RunUntil(() => WebAPI._ExecuteTutorialSaveData != null, 300) && ServerTutorialNo() == next;
	}

	[Fact]
	public void TheChaptersRunThroughTheScreensEventsSavingEachNextChapterToTheTutorialsEnd()
	{
		Assert.True(Login());
		Assert.Equal(1, ServerTutorialNo());
		BattleTests.LoadTables();
		// The home task waits for its scene, which comes in where the pyramid step needs it.
		Root.Initialize(typeof(HomeTask));
		UnityEngine.PlayerLoop.Run(3);
		TutorialManager manager = Start();
		Assert.Equal(new[] { 1, 2, 3, 4 }, manager.tutorial_list.Keys);

		// Chapter 1: the prologue; chapter 2 then sets up the tutorial battle, which goes on to the home.
		Assert.True(RaiseThenSaved(2, "PrologueEnd"));
		ValriNex.ActionPartTask battle = Root.Get().taskRootNode.FindChild<ValriNex.ActionPartTask>(true);
		Assert.Equal("TUTORIAL_STAGE", battle.stageInfo.stageID);
		Assert.Equal("SWORD0", Assert.Single(battle.partyInfo.fighterInfoList).fighterID);
		Assert.Equal("QUEST_TUTORIAL_PRAYER1", Assert.Single(battle.prayerCandidateList).prayerID);
		Assert.IsType<HomeTask>(battle.nextTask);

		// Chapter 2 goes on at the home's start (homeTask's signal), through the prayer list to the evolution.
		TutorialManager.OnStart("Start1");
		Assert.True(RaiseThenSaved(3, "InitPrayerListDialogStart", "PrayerMenuDialog", "EvolutionDialogStart", "EvolutionEnd"));

		// Chapter 3: the childbirth, then the move to the pyramid, whose evolution the home stage plays; its
		// animation's end (the engine's animation event) brings the completion dialog. The scene's root has only the
		// children the pyramid step looks up; HomeTask's load of it also starts HomeStage.WebLoad, whose end (the
		// whole home) this root cannot build, so the errors it logs are not checked here.
		HomeTests.Call(api => api.UserInfo());
		UserData.userData.SetUserData(WebAPI._UserInfoData);
		SceneRoot<HomeStage>("homemain", "UI Main/HomeUI_Main/float", "UI Main/HomeUI_Main/EyeCollider/height2",
			"UI Main/HomeUI_Main/EyeCollider/height3", "UI Main/HomeUI_Main/EyeCollider/height4", "UI Main/HomeUI_Main/EyeCollider/height5",
			"UI Main/HomeUI_Main/EyeCollider/height6", "UI Main/HomeUI_Main/EyeCollider/height7", "L3_Pyramid/PyramidEye",
			"UI Effect/DialogParent:Prirerex.DialogParent", "UI Effect/ModalPanel", "UI Effect/UIEffectObject",
			"HomeBG/HomeBackgrounds_HomeBG/HomeBackgrounds_HomeBG/AnimController:UnityEngine.Animator");
		Assert.True(RunUntil(() => Root.Get().taskRootNode.GetChild<HomeTask>().GetStage() != null, 30), "home scene");
		foreach (string name in new[] { "WarriorBornEnd", "WarriorBornDialogShowEnd", "WarriorBornDialogShowEndOk", "MovePyramid" })
		{
			TutorialManager.OnEvent(name);
		}
		HomeBackgrounds evolution = Assert.Single(UnityEngine.Object.FindObjectsOfType<HomeBackgrounds>());
		Prirerex.Util.FindAndGetComponent<AnimEvent>(evolution.gameObject, "AnimController").AnimEventRecv("EvolutionEnd");
		Press(UnityEngine.Object.FindObjectsOfType<DedicateDialog>()[0], "dedicate_complete/button/btn_ok");
		Assert.True(RaiseThenSaved(4));

		// Chapter 4: an episode, then the tutorial's gacha; then the tutorial is over.
		Assert.True(RaiseThenSaved(5, "EpisodeEnd", "GachaEnd"));
		Assert.True(RunUntil(() => !TutorialManager.IsTutorial(), 30));
		Assert.Equal(WebAPI.MODE.normal, WebAPI.apimode);
	}

	[Fact]
	public void TutorialModeReplaysEachRecordedAnswerOnceThenAsksTheServer()
	{
		Assert.True(Login());
		string recorded = "{\"api\":\"/tutorial/get\",\"result\":\"ok\",\"code\":0,\"datetime\":\"0000-00-00 00:00:00\",\"data\":\"{\\\"tutorial_no\\\":3}\"}";
		WebAPIRecord.apidata = new Dictionary<string, List<string>> { { "/tutorial/get", new List<string> { recorded } } };
		WebAPI.apimode = WebAPI.MODE.tutorial;

		Assert.Equal(3, ServerTutorialNo());
		Assert.Equal(1, WebAPIRecord.point["/tutorial/get"]);
		// The recording has run out: the server's own answer.
		Assert.Equal(1, ServerTutorialNo());
	}
}
