// Job 21, the tutorial: TutorialManager reads Tutorial/Script/Tutorial.csv and plays its chapters'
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

	[Fact]
	public void FirstChapterWaitsForThePrologueThenSavesTheNextChapter()
	{
		Assert.True(Login());
		Assert.Equal(1, ServerTutorialNo());

		// As TitleTask starts it.
		WebAPI.apimode = WebAPI.MODE.tutorial;
		TutorialManager manager = TutorialManager.create();
		manager.InitTutorial();
		Assert.Equal("Tutorial01", manager.tutorial_list[1].tutorial_name);
		manager.StartTutorial(WebAPI._LoginData.tutorial_no);
		Assert.Equal(1, manager.tutorial_no);

		// The first step waits for the prologue's end; nothing is saved before it.
		WebAPI._ExecuteTutorialSaveData = null;
		UnityEngine.PlayerLoop.Run(10);
		Assert.Null(WebAPI._ExecuteTutorialSaveData);
		TutorialManager.OnEvent("PrologueEnd");
		Assert.True(RunUntil(() => WebAPI._ExecuteTutorialSaveData != null, 300));
		Assert.Equal(2, ServerTutorialNo());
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
