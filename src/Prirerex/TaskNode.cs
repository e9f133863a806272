using UnityEngine;

namespace Prirerex
{
	/// <summary>
	/// A node of the task tree; tasks derive from it.
	/// Unlike StateNode, the steps Leave, Ready, Opening and Closing are asynchronous: the task calls the matching End when done.
	/// </summary>
	public class TaskNode
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public TaskNode()
		{
			childNodeList = new TaskNodeList();
		}

		/// <summary>
		/// Adds a node.
		/// </summary>
		public void AddChildNode(TaskNode node)
		{
			// A node may belong to only one parent; parentNode is set once and never cleared.
			Log.Assert(
				node.parentNode == null,
				"すでに他のノードに接続済みのノードを追加しようとしている");
			
			node.parentNode = this;
			childNodeList.Add(node);
		}

		/// <summary>
		/// The active child node.
		/// </summary>
		public TaskNode activeChildNode{
			// Set and cleared by the root during a transition; setting it by hand breaks the
			// invariant that currentTask is the deepest active node.
			get;
			set;
		}

		/// <summary>
		/// The root node.
		/// </summary>
		/// <value>The root node.</value>
		public TaskRootNode rootNode{
			get{
				return TaskNodeUtil.GetRoot(this);
			}
		}

		/// <summary>
		/// Gets the parent node.
		/// </summary>
		public TaskNode parentNode{
			get;
			private set;
		}

		/// <summary>
		/// List of the child nodes.
		/// </summary>
		public TaskNodeList childNodeList{
			get;
			private set;
		}

		//////////////
		// Parent and child

		/// <summary>
		/// Gets the parent node.
		/// </summary>
		public T GetParent<T>(bool force = true) where T : TaskNode
		{
			T parent = parentNode as T;
			
			if(force == true && parent == null)
			{
				Log.Error("親ノードを{0}にキャストできません", typeof(T));
			}

			return parent;
		}


		/// <summary>
		/// Gets a child node.
		/// </summary>
		public T GetChild<T>(bool force = true) where T : TaskNode
		{
			return childNodeList.GetTask<T>(force);
		}

		/// <summary>
		/// Gets a child of the parent node of the given type (a sibling).
		/// </summary>
		public T GetSibling<T>(bool force = true) where T : TaskNode
		{
			T sibling = default(T);

			if(parentNode != null){
				// The search covers every child of the parent, so a node of a matching type can be
				// this node itself.
				sibling = parentNode.childNodeList.GetTask<T>(force);
			}
			else if(force == true){
				Log.Error("parentがnull");
			}

			return sibling;
		}

		/// <summary>
		/// Searches the descendants; nothing when not found.
		/// </summary>
		public T FindChild<T>(bool force = true) where T : TaskNode
		{
			// Breadth-first, so the shallowest matching descendant wins; this node itself is never
			// checked.
			TaskNode node = TaskNodeUtil.FindChild(typeof(T), this);

			if(node == null && force == true)
			{
				Log.Error("{0}に対応するノードがみつからない", typeof(T).Name);
				return null;
			}

			return node as T;
		}

		/// <summary>
		/// Finds an ancestor of the given type.
		/// </summary>
		public T FindParent<T>(bool force = true) where T : TaskNode
		{
			TaskNode node = TaskNodeUtil.FindParent(typeof(T), this);

			if(node == null && force == true)
			{
				Log.Error("{0}に対応する親ノードがみつからない", typeof(T).Name);
				return null;
			}

			return node as T;
		}

		//////////////

		public void SetCurrent(object param = null)
		{
			// During a running transition this only reserves the move; the last reservation wins.
			rootNode.CurrentTo(this, param);
		}

		//////////////////////////////////////////////////////////////////
		// End notices of the asynchronous steps

		/// <summary>
		/// Call when OnReady has finished.
		/// </summary>
		public void ReadyEnd()
		{
			rootNode.StepEnd(this, TaskRootNode.Step.Ready);
		}

		/// <summary>
		/// Call when OnOpening has finished.
		/// </summary>
		public void OpeningEnd()
		{
			rootNode.StepEnd(this, TaskRootNode.Step.Opening);
		}

		/// <summary>
		/// Call when OnLeave has finished.
		/// </summary>
		public void LeaveEnd()
		{
			rootNode.StepEnd(this, TaskRootNode.Step.Leave);
		}

		/// <summary>
		/// Call when OnClosing has finished.
		/// </summary>
		public void ClosingEnd()
		{
			rootNode.StepEnd(this, TaskRootNode.Step.Closing);
		}

		//////////////////////////////////////////////////////////////////
		// For overriding
		// Transition order: Leave of the old current, Deactive of the nodes turned off, Active, Ready, Opening of the nodes turned on,
		// Closing and Exit of the nodes turned off, Switched of the nodes turned on.

		/// <summary>
		/// Returns the node to go on to instead of this one (asked again of that node).
		/// Must not change the current node or other state.
		/// </summary>
		public virtual TaskNode OnForwardCurrentTask(TaskTransitionInfo info)
		{
			return null;
		}

		/// <summary>
		/// When the task stops being current; call LeaveEnd when done.
		/// </summary>
		public virtual void OnLeave(TaskTransitionInfo info)
		{
			LeaveEnd();
		}

		public virtual void OnActive(TaskTransitionInfo info)
		{}

		/// <summary>
		/// Preparation (scene load etc.); call ReadyEnd when done.
		/// </summary>
		public virtual void OnReady(TaskTransitionInfo info)
		{
			ReadyEnd();
		}

		/// <summary>
		/// Opening effect; call OpeningEnd when done.
		/// </summary>
		public virtual void OnOpening(TaskTransitionInfo info)
		{
			OpeningEnd();
		}

		public virtual void OnSwitched(TaskTransitionInfo info)
		{}

		public virtual void OnDeactive(TaskTransitionInfo info)
		{}

		/// <summary>
		/// Closing effect; call ClosingEnd when done.
		/// </summary>
		public virtual void OnClosing(TaskTransitionInfo info)
		{
			ClosingEnd();
		}

		public virtual void OnExit(TaskTransitionInfo info)
		{}

		//////////////////////////////////////////////////////////////////

		public override string ToString()
		{
			return "["+GetType().ToString()+"]";
		}
	}
}
