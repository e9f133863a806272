// Job 1, the start: Root and its task tree, as LogoUI's Awake starts them; the action part's root and its tree.
using System.Linq;
using Game;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void RootStartsItsTaskTreeAndLogoTaskAsksForItsScene()
	{
		Root.Initialize(typeof(LogoTask));
		PlayerLoop.Run(3);

		Prirerex.TaskRootNode tree = Root.Get().taskRootNode;
		Assert.Equal(18, tree.childNodeList.nodeCount);
		// LogoTask is on its way in and waits, in its Ready step, for the Logo scene it asked for.
		Assert.IsType<LogoTask>(tree.taskTransitionInfo.nextCurrent);
		Assert.Equal(Prirerex.TaskRootNode.Step.Ready, tree.waitingStep);
		Assert.Equal(new[] { "Logo" }, Application.requestedLevels);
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
