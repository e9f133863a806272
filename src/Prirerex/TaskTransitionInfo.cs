using System.Collections.Generic;

namespace Prirerex
{
	/// <summary>
	/// Transition info of tasks: below the common ancestor of the old and new current, the nodes to turn on and the nodes to turn off.
	/// </summary>
	public class TaskTransitionInfo
	{
		public TaskTransitionInfo()
		{
			activeList = new List<TaskNode>();
			deactiveList = new List<TaskNode>();
		}

		/// <summary>
		/// Current before the transition.
		/// </summary>
		public TaskNode prevCurrent{ get; private set; }

		/// <summary>
		/// Current after the transition.
		/// </summary>
		public TaskNode nextCurrent{ get; private set; }

		/// <summary>
		/// Parameter given to SetCurrent.
		/// </summary>
		public object param{ get; private set; }

		/// <summary>
		/// Nodes to turn on, from the top down.
		/// </summary>
		public List<TaskNode> activeList{ get; private set; }

		/// <summary>
		/// Nodes to turn off, from the top down.
		/// </summary>
		public List<TaskNode> deactiveList{ get; private set; }

		/// <summary>
		/// Makes the info from the old and the new current.
		/// </summary>
		public void Initialize(TaskNode prevcurrent, TaskNode nextcurrent, object param)
		{
			prevCurrent = prevcurrent;
			nextCurrent = nextcurrent;
			this.param = param;

			activeList.Clear();
			deactiveList.Clear();

			TaskNode lca = TaskNodeUtil.LeastCommonAncestor(prevcurrent, nextcurrent);

			// Both lists run from just below the common ancestor down to the current node.
			for(TaskNode node = nextcurrent; node != lca; node = node.parentNode){
				activeList.Insert(0, node);
			}

			for(TaskNode node = prevcurrent; node != lca; node = node.parentNode){
				deactiveList.Insert(0, node);
			}
		}

		public override string ToString()
		{
			return string.Format("{0} -> {1}", TaskNodeUtil.GetFullPath(prevCurrent), TaskNodeUtil.GetFullPath(nextCurrent));
		}
	}
}
