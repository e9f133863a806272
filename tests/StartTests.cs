// Job 1, the start: Root and its task tree, as LogoUI's Awake starts them.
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
}
