using System;
using System.Collections.Generic;

namespace Prirerex
{
	/// <summary>
	/// Child list of a task node; much like a List<TaskNode>.
	/// </summary>
	public class TaskNodeList
	{
		List<TaskNode> nodeList;

		//////////////////////////////////////////////////////////////////

		public TaskNodeList()
		{
			nodeList = new List<TaskNode>();
		}

		public int nodeCount{
			get{
				return nodeList.Count;
			}
		}

		public TaskNode this[int n]{
			get{
				return nodeList[n];
			}
		}
		
		/// <summary>
		/// Adds a node.
		/// </summary>
		public void Add(TaskNode node)
		{
			// Only the assertion guards against duplicates; when it does not stop execution, the
			// node is added twice.
			Log.Assert(
				Exists(node) == false,
				"すでに追加されている");
			
			nodeList.Add(node);
		}
		
		public bool Exists(TaskNode node)
		{
			return nodeList.Exists(_node => _node == node);
		}
	
		/// <summary>
		/// Gets the node of the given type.
		/// </summary>
		/// <returns>The state.</returns>
		/// <param name="force">If set to <c>true</c> force.</param>
		public T GetTask<T>(bool force = true) where T : TaskNode
		{
			T task = GetTaskFromType(typeof(T), force) as T;

			if(force == true  && task == null){
				Log.Error("T:{0}", typeof(T).FullName);
			}

			return task;
		}

		public TaskNode GetTaskFromType(Type type, bool force = true)
		{
			foreach(TaskNode node in nodeList)
			{
				// IsAssignableFrom matches subclasses too, so the first node in insertion order
				// whose type derives from T is returned.
				if(type.IsAssignableFrom(node.GetType()))
				{
					return node;
				}
			}

			if(force == true){
				Log.Error("type:{0}", type.FullName);
			}
			
			return null;
		}

	}
}
