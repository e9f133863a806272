// The framework under every job (Prirerex): the task tree's transition steps, FadeTask between Root's tasks,
// the timers and FrameCoroutine on the frame loop, and Util's path lookup.
using System.Collections;
using System.Collections.Generic;
using Game;
using Prirerex;
using UnityEngine;
using Xunit;

public class FrameworkTests : GameTest
{
	// A task that records its steps; its Ready ends only when the test says so.
	class StepTask : TaskNode
	{
		public readonly List<string> steps;
		public readonly string name;
		public bool holdReady;

		public StepTask(string name, List<string> steps)
		{
			this.name = name;
			this.steps = steps;
		}

		public override void OnLeave(TaskTransitionInfo info) { steps.Add(name + ".Leave"); LeaveEnd(); }
		public override void OnActive(TaskTransitionInfo info) { steps.Add(name + ".Active"); }
		public override void OnReady(TaskTransitionInfo info)
		{
			steps.Add(name + ".Ready");
			if (!holdReady)
			{
				ReadyEnd();
			}
		}
		public override void OnOpening(TaskTransitionInfo info) { steps.Add(name + ".Opening"); OpeningEnd(); }
		public override void OnSwitched(TaskTransitionInfo info) { steps.Add(name + ".Switched"); }
		public override void OnDeactive(TaskTransitionInfo info) { steps.Add(name + ".Deactive"); }
		public override void OnClosing(TaskTransitionInfo info) { steps.Add(name + ".Closing"); ClosingEnd(); }
		public override void OnExit(TaskTransitionInfo info) { steps.Add(name + ".Exit"); }
	}

	[Fact]
	public void TaskMovesToItsSiblingThroughEveryStepAndAMoveDuringATransitionWaitsForItsEnd()
	{
		List<string> steps = new List<string>();
		TaskRootNode root = new TaskRootNode();
		StepTask a = new StepTask("A", steps);
		StepTask b = new StepTask("B", steps) { holdReady = true };
		root.AddChildNode(a);
		root.AddChildNode(b);
		a.SetCurrent(null);
		Assert.Same(a, root.currentTask);

		steps.Clear();
		b.SetCurrent("param");
		Assert.Equal(TaskRootNode.Step.Ready, root.waitingStep);
		a.SetCurrent(null);    // reserved: B's change is still running
		Assert.Same(a, root.currentTask);
		b.ReadyEnd();

		Assert.Equal(new[] { "A.Leave", "A.Deactive", "B.Active", "B.Ready", "B.Opening", "A.Closing", "A.Exit", "B.Switched",
			"B.Leave", "B.Deactive", "A.Active", "A.Ready", "A.Opening", "B.Closing", "B.Exit", "A.Switched" }, steps);
		Assert.Same(a, root.currentTask);
		Assert.False(root.nowTransition);
	}

	[Fact]
	public void FadeTaskHidesTheScreenWhileTheNextTaskComesIn()
	{
		// The drawer and job as Root.Awake sets them up.
		GeneFadeInOutDrawer drawer = new GameObject("Root").AddComponent<GeneFadeInOutDrawer>();
		GeneFadeInOutJob.Initialize(drawer);
		List<string> steps = new List<string>();
		TaskRootNode root = new TaskRootNode();
		StepTask a = new StepTask("A", steps);
		StepTask b = new StepTask("B", steps);
		root.AddChildNode(a);
		root.AddChildNode(new FadeTask());
		root.AddChildNode(b);
		a.SetCurrent(null);

		a.GetSibling<FadeTask>().SetCurrentTo(b, "param");
		Assert.IsType<FadeTask>(root.taskTransitionInfo.nextCurrent);
		Assert.True(RunUntil(() => root.currentTask == b && !root.nowTransition, 120));
		Assert.Contains("B.Switched", steps);
		Assert.True(Time.frameCount >= 30);    // a fade out and a fade in of 0.5 s each
	}

	[Fact]
	public void TimersAndFrameCoroutineFireOnTheFrameLoop()
	{
		List<string> fired = new List<string>();
		new WaitTimerFrame().Start(3, _n => fired.Add("frame@" + Time.frameCount));
		new WaitTimerSecond().Start(0.5f, _n => fired.Add("second@" + Time.frameCount));
		new FrameCoroutine().Start(Outer(fired));
		PlayerLoop.Run(20);
		Assert.Equal(new[] { "outer", "inner", "frame@3", "after", "second@15" }, fired);
	}

	IEnumerator Outer(List<string> fired)
	{
		fired.Add("outer");
		yield return Inner(fired);
		fired.Add("after");
	}

	IEnumerator Inner(List<string> fired)
	{
		fired.Add("inner");
		yield return null;
		yield return null;
		yield return null;
	}

	// A show and a hide with nothing to animate, which end in their start hooks.
	class InstantShowHide : UIShowHideAnim
	{
		public override void OnShowStart() { EndAnimation(); }
		public override void OnHideStart() { EndAnimation(); }
	}

	[Fact]
	public void AShowOrHideEndedInItsStartHookEnds()
	{
		GameObject dialog = new GameObject("Dialog");
		dialog.AddComponent<UIPanel>();
		InstantShowHide anim = dialog.AddComponent<InstantShowHide>();
		bool shown = false;
		bool hidden = false;
		anim.Show(() => shown = true);
		Assert.True(RunUntil(() => shown, 30));
		anim.Hide(() => hidden = true);
		Assert.True(RunUntil(() => hidden, 30));
	}

	[Fact]
	public void UtilFindsAChildByPath()
	{
		GameObject root = new GameObject("Root");
		GameObject panel = new GameObject("Panel");
		panel.transform.parent = root.transform;
		GameObject label = new GameObject("Label");
		label.transform.parent = panel.transform;

		Assert.Same(label, Util.Find(root, "Panel/Label"));
		// Below the direct children too, as WebAPI finds its wait dialog under the DialogParent.
		Assert.Same(label, Util.Find(root, "Label"));
		Assert.Null(Util.Find(root, "Panel/Missing", false));
	}
}
