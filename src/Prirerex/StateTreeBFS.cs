/*
 * Walks a node's descendants breadth-first, using a LinkedList as a queue. Each dequeued node is
 * yielded, then its children are appended, so nodes come level by level in child-list order. For
 * example, a root with children A and B, where A has child C, yields A, B, C.
 */
using System.Collections;
using System.Collections.Generic;

namespace Prirerex
{
	/// <summary>
	/// Breadth First Search 幅優先探索使用で再帰だけだと困るので
	/// </summary>
	public class StateTreeBFS : IEnumerable<StateNode>
	{
		/// <summary>
		/// The queue is a field, so it is shared by every enumeration of this instance.
		/// </summary>
		LinkedList<StateNode> nodeList;
		StateNode startParent;
		bool getParentFlg;
		
		//////////////////////////////////////////////////////////////////
		
		/// <summary>
		/// 指定したparentの子孫を幅優先でたどる　foreach用
		/// getparentがtrueならparent自身も含める。
		/// </summary>
		public StateTreeBFS(StateNode parent, bool getparent)
		{
			nodeList = new LinkedList<StateNode>();
			startParent = parent;
			getParentFlg = getparent;
		}

		//////////////////////////////////////////////////////////////////
		System.Collections.IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}
		
		public IEnumerator<StateNode> GetEnumerator()
		{

			if(getParentFlg){
				// With getParentFlg set, the start node is yielded first; otherwise its children
				// seed the queue.
				nodeList.AddFirst(startParent);
			}
			else{
				AddChildren(startParent);
			}

			while(nodeList.Count > 0)
			{
				StateNode node = nodeList.First.Value;
				nodeList.RemoveFirst();
				
				yield return node;
				
				// Children are added only after the consumer resumes, so breaking out right after
				// a match never queues that match's children.
				AddChildren(node);
			}
		}

		void AddChildren(StateNode node)
		{
			for(int i = 0 ; i < node.childNodeList.nodeCount; i++)
			{
				nodeList.AddLast(node.childNodeList[i]);
			}
		}

	}
}
