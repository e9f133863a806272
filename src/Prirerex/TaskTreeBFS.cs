using System.Collections;
using System.Collections.Generic;

namespace Prirerex
{
	/// <summary>
	/// Breadth-first walk of a task tree, so no recursion is needed.
	/// </summary>
	public class TaskTreeBFS : IEnumerable<TaskNode>
	{
		LinkedList<TaskNode> nodeList;
		TaskNode startParent;
		bool getParentFlg;
		
		//////////////////////////////////////////////////////////////////
		
		/// <summary>
		/// Walks the descendants of parent breadth-first, for foreach.
		/// With getparent true, parent itself is included.
		/// </summary>
		public TaskTreeBFS(TaskNode parent, bool getparent)
		{
			nodeList = new LinkedList<TaskNode>();
			startParent = parent;
			getParentFlg = getparent;
		}

		//////////////////////////////////////////////////////////////////
		System.Collections.IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}
		
		public IEnumerator<TaskNode> GetEnumerator()
		{

			if(getParentFlg){
				nodeList.AddFirst(startParent);
			}
			else{
				AddChildren(startParent);
			}

			while(nodeList.Count > 0)
			{
				TaskNode node = nodeList.First.Value;
				nodeList.RemoveFirst();
				
				yield return node;
				
				// Children are queued only after the node has been yielded, so changes the caller
				// makes to its children are picked up.
				AddChildren(node);
			}
		}

		void AddChildren(TaskNode node)
		{
			for(int i = 0 ; i < node.childNodeList.nodeCount; i++)
			{
				nodeList.AddLast(node.childNodeList[i]);
			}
		}

	}
}
