using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Prirerex
{
	/// <summary>
	/// Root node of a task tree.
	/// <br />
	/// The asynchronous sibling of StateRootNode: a transition waits at each step until the task calls its End.
	/// </summary>
	public class TaskRootNode : TaskNode
	{
		/// <summary>
		/// Transition steps that wait for their end.
		/// </summary>
		public enum Step
		{
			None,
			Leave,
			Ready,
			Opening,
			Closing,
		}

		/// <summary>
		/// Node to move to next.
		/// Used when a change is asked for during a transition.
		/// </summary>
		TaskNode reserveNextCurrent;

		/// <summary>
		/// Parameter for the next move.
		/// </summary>
		object reserveNextParam;

		/// <summary>
		/// The running transition; it stops while waiting for a step's end.
		/// </summary>
		IEnumerator transitionSequence;

		/// <summary>
		/// True while the transition is being run.
		/// </summary>
		bool nowSequence;

		/// <summary>
		/// Raised by Quit; a transition stops when it no longer matches.
		/// </summary>
		int sequenceSerial;

		/// <summary>
		/// Node and step whose end is awaited.
		/// </summary>
		TaskNode waitNode;
		Step waitStep;

		/// <summary>
		/// Nodes given Active but not linked yet, and nodes given Deactive but not Exit yet, during a transition.
		/// Kept so that Quit can end them.
		/// </summary>
		List<TaskNode> activatedList;
		List<TaskNode> deactivatedList;

		/// <summary>
		/// Constructor
		/// </summary>
		public TaskRootNode()
		{
			activatedList = new List<TaskNode>();
			deactivatedList = new List<TaskNode>();
			waitStep = Step.None;

			// The root starts as its own current task, so the first transition begins from it.
			currentTask = this;
		}

		/// <summary>
		/// Moves to the given node.
		/// <br />
		/// During a transition the move is reserved and made when it ends.
		/// </summary>
		public void CurrentTo(TaskNode nextcurrent, object param)
		{
			Log.Assert(nextcurrent.rootNode == this, "指定されたノードは管理されていない");

			// Reserved while the previous change is still running.
			if(nowTransition == true)
			{
				ReserveTo(nextcurrent, param);
				return;
			}

			// Makes the transition info.
			taskTransitionInfo = MakeTaskTransitionInfo(nextcurrent, param);

			// Nothing to change.
			if(taskTransitionInfo == null)
				return;

			transitionSequence = TransitionSequence(taskTransitionInfo);
			MoveSequence();
		}

		/// <summary>
		/// Ends every task: Deactive and Exit of the active tasks from the bottom up, and the root becomes current.
		/// A running transition and a reserved move are dropped.
		/// </summary>
		public void Quit()
		{
			TaskTransitionInfo info = taskTransitionInfo;

			sequenceSerial++;
			transitionSequence = null;
			taskTransitionInfo = null;
			waitNode = null;
			waitStep = Step.None;
			reserveNextCurrent = null;
			reserveNextParam = null;

			// Nodes turned on halfway through a transition.
			for(int i = activatedList.Count - 1; i >= 0; i--)
			{
				activatedList[i].OnDeactive(info);
				activatedList[i].OnExit(info);
			}
			activatedList.Clear();

			// Active nodes from the bottom up.
			List<TaskNode> activechain = new List<TaskNode>();
			for(TaskNode node = activeChildNode; node != null; node = node.activeChildNode)
			{
				activechain.Add(node);
			}

			for(int i = activechain.Count - 1; i >= 0; i--)
			{
				TaskNode node = activechain[i];
				if(deactivatedList.Contains(node) == false){
					node.OnDeactive(info);
				}
				node.parentNode.activeChildNode = null;
				node.OnExit(info);
			}
			deactivatedList.Clear();

			currentTask = this;
		}

		/// <summary>
		/// Whether a transition is running.
		/// </summary>
		public bool nowTransition{
			get{
				return taskTransitionInfo != null;
			}
		}

		/// <summary>
		/// Transition info of the running change.
		/// </summary>
		public TaskTransitionInfo taskTransitionInfo{
			get;
			private set;
		}

		/// <summary>
		/// The current node.
		/// </summary>
		public TaskNode currentTask{
			get;
			private set;
		}

		/// <summary>
		/// Step whose end is awaited (None when none).
		/// </summary>
		public Step waitingStep{
			get{
				return waitStep;
			}
		}

		/// <summary>
		/// Receives the end of a step from a task.
		/// </summary>
		public void StepEnd(TaskNode node, Step step)
		{
			if(waitNode != node || waitStep != step)
			{
				Log.Warning("終了を待っていない node:{0} step:{1} wait:{2} {3}", TaskNodeUtil.GetFullPath(node), step, TaskNodeUtil.GetFullPath(waitNode), waitStep);
				return;
			}

			waitNode = null;
			waitStep = Step.None;

			// When the end comes from inside the On* call, the running sequence simply goes on.
			if(nowSequence == false){
				MoveSequence();
			}
		}

		//////////////////////////////////////////////////////////////////

		/// <summary>
		/// Runs the transition until it waits for the end of a step.
		/// </summary>
		void MoveSequence()
		{
			nowSequence = true;

			IEnumerator sequence = transitionSequence;
			bool next = sequence != null && sequence.MoveNext();

			nowSequence = false;

			// Quit during the sequence replaces it; then nothing here is ours any more.
			if(sequence != transitionSequence)
				return;

			if(next == false)
			{
				transitionSequence = null;
				EndTransition();
			}
		}

		/// <summary>
		/// The transition itself; it stops at each asynchronous step until End is called.
		/// </summary>
		IEnumerator TransitionSequence(TaskTransitionInfo info)
		{
			int serial = sequenceSerial;

			// The old current leaves.
			if(CallStep(info.prevCurrent, Step.Leave, info))
				yield return null;
			if(serial != sequenceSerial)
				yield break;

			// Nodes to turn off, from the bottom up.
			for(int i = info.deactiveList.Count - 1; i >= 0; i--)
			{
				deactivatedList.Add(info.deactiveList[i]);
				info.deactiveList[i].OnDeactive(info);
				if(serial != sequenceSerial)
					yield break;
			}

			// Nodes to turn on, from the top down.
			foreach(TaskNode node in info.activeList)
			{
				activatedList.Add(node);
				node.OnActive(info);
				if(serial != sequenceSerial)
					yield break;
			}

			foreach(TaskNode node in info.activeList)
			{
				if(CallStep(node, Step.Ready, info))
					yield return null;
				if(serial != sequenceSerial)
					yield break;
			}

			foreach(TaskNode node in info.activeList)
			{
				if(CallStep(node, Step.Opening, info))
					yield return null;
				if(serial != sequenceSerial)
					yield break;
			}

			for(int i = info.deactiveList.Count - 1; i >= 0; i--)
			{
				if(CallStep(info.deactiveList[i], Step.Closing, info))
					yield return null;
				if(serial != sequenceSerial)
					yield break;
			}

			// Unlinked before OnExit, so the node already counts as inactive inside its own
			// callback.
			for(int i = info.deactiveList.Count - 1; i >= 0; i--)
			{
				TaskNode node = info.deactiveList[i];
				node.parentNode.activeChildNode = null;
				deactivatedList.Remove(node);
				node.OnExit(info);
				if(serial != sequenceSerial)
					yield break;
			}

			// Linked before OnSwitched, so by then the node and its ancestors in the list report
			// isActive.
			foreach(TaskNode node in info.activeList)
			{
				node.parentNode.activeChildNode = node;
				activatedList.Remove(node);
				node.OnSwitched(info);
				if(serial != sequenceSerial)
					yield break;
			}
		}

		/// <summary>
		/// Calls an asynchronous step; true (wait) when it did not end within the call.
		/// </summary>
		bool CallStep(TaskNode node, Step step, TaskTransitionInfo info)
		{
			waitNode = node;
			waitStep = step;

			switch(step)
			{
				case Step.Leave:
					node.OnLeave(info);
					break;
				case Step.Ready:
					node.OnReady(info);
					break;
				case Step.Opening:
					node.OnOpening(info);
					break;
				case Step.Closing:
					node.OnClosing(info);
					break;
				default:
					Log.Error("不明な段階 step:{0}", step);
					break;
			}

			return waitNode == node && waitStep == step;
		}

		/// <summary>
		/// End of a transition: updates the current task and makes a reserved move.
		/// </summary>
		void EndTransition()
		{
			TaskTransitionInfo info = taskTransitionInfo;

			currentTask = info.nextCurrent;

			Log.Assert(
				currentTask == TaskNodeUtil.GetCurrent(this),
				"currentNode:{0} c:{1}",
				TaskNodeUtil.GetFullPath(currentTask),
				TaskNodeUtil.GetCurrent(this));

			// Cleared before the queued request is replayed, or it would simply be reserved again.
			taskTransitionInfo = null;

			CurrentToReserve();
		}

		/// <summary>
		/// Keeps the node to move to after the running transition.
		/// </summary>
		void ReserveTo(TaskNode nextcurrent, object param)
		{
			reserveNextCurrent = nextcurrent;
			reserveNextParam = param;
		}

		/// <summary>
		/// Moves to the reserved node.
		/// </summary>
		void CurrentToReserve()
		{
			// Cleared first, because CurrentTo may reserve again.
			TaskNode prenextcurrent = reserveNextCurrent;
			object preparam = reserveNextParam;

			reserveNextCurrent = null;
			reserveNextParam = null;

			if(prenextcurrent != null)
			{
				CurrentTo(prenextcurrent, preparam);
			}
		}

		/// <summary>
		/// Makes the transition info.
		/// </summary>
		TaskTransitionInfo MakeTaskTransitionInfo(TaskNode nextcurrent, object param)
		{
			TaskNode node = null;
			int loopcount = 0;
			TaskTransitionInfo info = new TaskTransitionInfo();

			while(true){

				// Re-initialized on each pass so the info reflects the node that was redirected
				// to.
				info.Initialize(currentTask, nextcurrent, param);
				node = nextcurrent.OnForwardCurrentTask(info);

				if(nextcurrent == node || node == null)
					break;

				// Go on with the redirected node.
				nextcurrent = node;

				loopcount++;
				Log.Assert(loopcount < 20,"ループ異常 loopcount:{0}",loopcount);
			}

			// Nothing to do when no other node was chosen.
			if(nextcurrent == currentTask)
				return null;

			return info;
		}
	}
}
