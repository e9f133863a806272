/*
 * Static queries over the state tree. Most of them walk parentNode links upward; GetCurrent
 * follows activeChildNode links downward, and FindChild searches descendants breadth-first through
 * StateTreeBFS. StateNode's properties and StateRootNode's transition checks are built on these.
 */
using System;
using UnityEngine;

namespace Prirerex
{
	/// <summary>
	/// 状態ノードのツリーを調べるための関数群
	/// </summary>
	public static class StateNodeUtil
	{
		static StateNodeUtil()
		{
		}

		/// <summary>
		/// ルートノードを取得する
		/// </summary>
		/// <returns>The root.</returns>
		/// <param name="node">Node.</param>
		public static StateRootNode GetRoot(StateNode node)
		{
			if(node == null)
				return null;
			
			while(true){
				if(node.parentNode == null)
					break;
				
				node = node.parentNode;
			}
			
			// The top of any parentless chain is reached, and the cast only succeeds if that top
			// is a StateRootNode.
			StateRootNode root = node as StateRootNode;
			
			Log.Assert(root != null,
			           "ルートがTaskRootNodeではない");
			
			return root;
		}

		/// <summary>
		/// 指定のノードから一番深いcurrentのノードを返す。
		/// </summary>
		public static StateNode GetCurrent(StateNode node)
		{
			// Follows activeChildNode from an active node until a node with no active child is
			// reached. That node is the deepest current node.
			Log.Assert(StateNodeUtil.IsActive(node), "nodeがactiveでない");
			
			//自分を含めた自分の下にいる、
			//activeな子の無いノードを探す
			while(true){
				if(node.activeChildNode == null)
					break;
				
				node = node.activeChildNode;
			}
			
			return node;
		}

		/// <summary>
		/// 指定されているノードが有効かどうかを判定
		/// </summary>
		public static bool IsActive(StateNode node)
		{
			// A null node fails the assertion; IsRoot would then dereference it.
			Log.Assert(node != null);
			
			//RootNodeは常に有効
			if(IsRoot(node))
				return true;
			
			// Example: for root→A→B, B is active only if root.activeChildNode is A and
			// A.activeChildNode is B. The loop stops once it reaches the parentless node.
			while(true){
				//ルートになるまでに活性になってないノードがあるかどうか調べる
				if(node.parentNode.activeChildNode != node)
					return false;
				
				node = node.parentNode;
				
				if(node.parentNode == null)
					break;
			}
			
			return true;
		}

		/// <summary>
		/// 指定した親以下に、渡したノードがあるかどうか
		/// </summary>
		public static bool Contains(StateNode parent, StateNode node)
		{
			Log.Assert(parent != null);
			Log.Assert(node != null);
			
			// Only strict descendants count: Contains(x, x) is false, because the check starts
			// from node's own parent.
			for(;node.parentNode != null;node = node.parentNode)
			{
				if(node.parentNode == parent){
					return true;
				}
			}
			
			return false;
		}

		/// <summary>
		/// LCA 最小共通祖先のノードを探す
		/// </summary>
		public static StateNode LeastCommonAncestor(StateNode n1, StateNode n2)
		{
			Log.Assert(GetRoot(n1) == GetRoot(n2));
			
			// Depths are made equal first, then both nodes climb together. Example: depths 3 and 1
			// make n1 climb twice, then both step up until they meet.
			int d1 = Depth(n1);
			int d2 = Depth(n2);
			
			while(d1 < d2)
			{
				n2 = n2.parentNode;
				d2--;
			}
			
			while(d2 < d1)
			{
				n1 = n1.parentNode;
				d1--;
			}
			
			while(true)
			{
				if(n1 == n2)
					break;
				
				n1 = n1.parentNode;
				n2 = n2.parentNode;
			}
			
			return n1;
		}

		/// <summary>
		/// 指定したノードの深さを返す
		/// </summary>
		public static int Depth(StateNode node)
		{
			Log.Assert(node != null);
			
			int depth = 0;
			
			while(node.parentNode != null)
			{
				node = node.parentNode;
				depth++;
			}
			
			return depth;
		}

		public static bool IsRoot(StateNode node)
		{
			// Any parentless node counts as root; its type is not checked.
			return node.parentNode == null;
		}

		//////////////////////////////////////////////////////////////////

		public static StateNode GetNextDepth(StateNode parent, StateNode node, bool force = true)
		{
			for(int i = 0;i < parent.childNodeList.nodeCount;i++)
			{
				// Returns the child of parent that is node or lies above it. Example: for
				// root→A→B, GetNextDepth(root, B) is A. Passing parent itself as node matches no
				// child.
				if(parent.childNodeList[i] == node || Contains(parent.childNodeList[i], node))
				{
					return parent.childNodeList[i];
				}
			}

			if(force == true){
				Log.Error("Failrue");
			}

			return null;
		}

		public static string GetFullPath(StateNode node)
		{
			if(node == null)
				return "[null]";
			
			string ret = string.Empty;
			
			while(node != null){
				
				// Prepends each ancestor's ToString, giving paths such as "/[Root]/[A]/[B]".
				ret = "/" + node + ret;
				node = node.parentNode;
			}
			return ret;
			
		}

		//////////////////////////////////////////////////////////////////

		/// <summary>
		/// Breadth First Search 幅優先探索で子孫から指定の型のノードを探す。
		/// </summary>
		public static StateNode FindChild(Type t, StateNode parent)
		{
			// false leaves parent itself out of the search.
			StateTreeBFS bfs = new StateTreeBFS(parent, false);

			foreach(StateNode s in bfs)
			{
				if(t.IsAssignableFrom(s.GetType()))
				{
					return s;
				}
			}

			return null;
		}

		public static StateNode FindParent(Type t, StateNode node)
		{
			// Starts by testing node's parent, so node itself is never returned.
			for(; node != null && node.parentNode != null; node = node.parentNode)
			{
				if(t.IsAssignableFrom(node.parentNode.GetType()))
				{
					return node.parentNode;
				}
			}

			return null;
		}
	}
}
