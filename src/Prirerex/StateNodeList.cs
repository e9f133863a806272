/*
 * Ordered holder for one node's children. GetState and GetStateFromType return the first child, in
 * insertion order, whose type is the requested type or derives from it.
 */
using System;
using System.Collections.Generic;

namespace Prirerex
{
	/// <summary>
	/// 親子関係になっている状態ノード(StateNode)を管理するクラス. 普通のList<StateNode>とほぼ同じです。
	/// </summary>
	public class StateNodeList
	{
		List<StateNode> nodeList;

		//////////////////////////////////////////////////////////////////

		public StateNodeList()
		{
			nodeList = new List<StateNode>();
		}

		public int nodeCount{
			get{
				return nodeList.Count;
			}
		}

		public StateNode this[int n]{
			get{
				return nodeList[n];
			}
		}
		
		public void Clear()
		{
			nodeList.Clear();
		}
		
		/// <summary>
		/// ノードを追加する
		/// </summary>
		public void Add(StateNode node)
		{
			// Duplicates only trigger the assertion; the add below still runs.
			Log.Assert(
				Exists(node) == false,
				"すでに追加されている");
			
			nodeList.Add(node);
		}
		
		public bool Exists(StateNode node)
		{
			// Compares by reference, not by type.
			return nodeList.Exists(_node => _node == node);
		}
	
		/// <summary>
		/// おなじ型をもつノードを取得する
		/// </summary>
		/// <returns>The state.</returns>
		/// <param name="force">If set to <c>true</c> force.</param>
		public T GetState<T>(bool force = true) where T : StateNode
		{
			T state = GetStateFromType(typeof(T), force) as T;

			// When nothing matches with force set, GetStateFromType has already logged, so the
			// failure is logged twice.
			if(force == true  && state == null){
				Log.Error("T:{0}", typeof(T).FullName);
			}

			return state;
		}

		public StateNode GetStateFromType(Type type, bool force = true)
		{
			foreach(StateNode node in nodeList)
			{
				// Subclasses match too. For example, asking for StateNode returns the first child
				// whatever its type.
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
