using System.Collections.Generic;

namespace Prirerex
{
	/// <summary>
	/// Transition info of states: below the common ancestor of the old and new current, the nodes to turn on and the nodes to turn off.
	/// </summary>
	public class StateTransitionInfo
	{
		public enum TransitionType
		{
			Active,
			Deactive,
			ActiveDeactive,
		}

		public StateTransitionInfo()
		{
			activeList = new List<StateNode>();
			deactiveList = new List<StateNode>();
		}

		/// <summary>
		/// Current before the transition.
		/// </summary>
		public StateNode prevCurrent{ get; private set; }

		/// <summary>
		/// Current after the transition.
		/// </summary>
		public StateNode nextCurrent{ get; private set; }

		/// <summary>
		/// Parameter given to SetCurrent.
		/// </summary>
		public object param{ get; private set; }

		public TransitionType transitionType{ get; private set; }

		/// <summary>
		/// Nodes to turn on, from the top down.
		/// </summary>
		public List<StateNode> activeList{ get; private set; }

		/// <summary>
		/// Nodes to turn off, from the top down.
		/// </summary>
		public List<StateNode> deactiveList{ get; private set; }

		public StateNode activeFirst{
			get{
				return activeList.Count > 0 ? activeList[0] : null;
			}
		}

		public StateNode activeLast{
			get{
				return activeList.Count > 0 ? activeList[activeList.Count - 1] : null;
			}
		}

		public StateNode deactiveFirst{
			get{
				return deactiveList.Count > 0 ? deactiveList[0] : null;
			}
		}

		/// <summary>
		/// Makes the info from the old and the new current.
		/// </summary>
		public void Initialize(StateNode prevcurrent, StateNode nextcurrent, object param)
		{
			prevCurrent = prevcurrent;
			nextCurrent = nextcurrent;
			this.param = param;

			activeList.Clear();
			deactiveList.Clear();

			StateNode lca = StateNodeUtil.LeastCommonAncestor(prevcurrent, nextcurrent);

			// Both lists run from just below the common ancestor down to the current node.
			for(StateNode node = nextcurrent; node != lca; node = node.parentNode){
				activeList.Insert(0, node);
			}

			for(StateNode node = prevcurrent; node != lca; node = node.parentNode){
				deactiveList.Insert(0, node);
			}

			if(deactiveList.Count == 0){
				transitionType = TransitionType.Active;
			}
			else if(activeList.Count == 0){
				transitionType = TransitionType.Deactive;
			}
			else{
				transitionType = TransitionType.ActiveDeactive;
			}
		}

		public override string ToString()
		{
			return string.Format("[{0}] {1} -> {2}", transitionType, StateNodeUtil.GetFullPath(prevCurrent), StateNodeUtil.GetFullPath(nextCurrent));
		}
	}
}
