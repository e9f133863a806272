// The start: Root and its task tree, as LogoUI's Awake starts them; the action part's root and its tree.
using System.Linq;
using Game;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
	// The Logo scene's root, as the engine loads it: LogoUI reports the load, LogoTask shows the logo and then moves to
	// TitleTask, which asks for the Title scene.
	[Fact]
	public void RootStartsItsTaskTreeAndTheLogoLeadsToTheTitle()
	{
		Root.Initialize(typeof(LogoTask));
		PlayerLoop.Run(3);

		Prirerex.TaskRootNode tree = Root.Get().taskRootNode;
		Assert.Equal(18, tree.childNodeList.nodeCount);
		// LogoTask is on its way in and waits, in its Ready step, for the Logo scene it asked for.
		Assert.IsType<LogoTask>(tree.taskTransitionInfo.nextCurrent);
		Assert.Equal(Prirerex.TaskRootNode.Step.Ready, tree.waitingStep);
		Assert.Equal(new[] { "Logo" }, Application.requestedLevels);

		GameObject logo = new GameObject("Logo");
		new GameObject("UI").transform.parent = logo.transform;
		new GameObject("Logo").transform.parent = logo.transform;
		logo.AddComponent<LogoUI>();
		Assert.True(RunUntil(() => tree.currentTask is LogoTask, 30), "LogoTask");
		Assert.True(RunUntil(() => Application.requestedLevels.Contains("Title"), 600), "Title asked");
		Assert.IsType<TitleTask>(tree.taskTransitionInfo.nextCurrent);
	}

	[Fact]
	public void ActionPartRootStartsItsTaskTreeAndActionTitleTaskAsksForItsScene()
	{
		// As ActionTitleUI's Start does.
		ValriNex.ActionPartRoot.Initialize(typeof(ValriNex.ActionTitleTask));
		PlayerLoop.Run(3);

		Prirerex.TaskRootNode tree = ValriNex.ActionPartRoot.Get().taskRootNode;
		Assert.Equal(6, tree.childNodeList.nodeCount);
		Assert.Equal(Prirerex.TaskRootNode.Step.Ready, tree.waitingStep);
		Assert.Equal(new[] { "ActionTitle" }, Application.requestedLevels);
	}
}
