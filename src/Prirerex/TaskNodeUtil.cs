using System;
using UnityEngine;

namespace Prirerex
{
	/// <summary>
	/// Helpers for walking a task tree.
	/// </summary>
	public static class TaskNodeUtil
	{
		static TaskNodeUtil()
		{
		}

		/// <summary>
		/// The root node.
		/// </summary>
		/// <returns>The root.</returns>
		/// <param name="node">Node.</param>
		public static TaskRootNode GetRoot(TaskNode node)
		{
			if(node == null)
				return null;
			
			while(true){
				if(node.parentNode == null)
					break;
				
				node = node.parentNode;
			}
			
			TaskRootNode root = node as TaskRootNode;
			
			// Every tree must be rooted in a TaskRootNode; otherwise this returns null after the
			// assertion.
			Log.Assert(root != null,
			           "ルートがTaskRootNodeではない");
			
			return root;
		}

		/// <summary>
		/// The deepest current node below the node.
		/// </summary>
		public static TaskNode GetCurrent(TaskNode node)
		{
			Log.Assert(TaskNodeUtil.IsActive(node), "nodeがactiveでない");
			
			// From the node itself downwards,
			// finds the node without an active child.
			while(true){
				if(node.activeChildNode == null)
					break;
				
				node = node.activeChildNode;
			}
			
			return node;
		}

		/// <summary>
		/// Whether the node is active.
		/// </summary>
		public static bool IsActive(TaskNode node)
		{
			Log.Assert(node != null);
			
			// The root is always active.
			if(IsRoot(node))
				return true;
			
			while(true){
				// Checks for an inactive link on the way up to the root.
				if(node.parentNode.activeChildNode != node)
					return false;
				
				node = node.parentNode;
				
				if(node.parentNode == null)
					break;
			}
			
			return true;
		}

		/// <summary>
		/// Finds the least common ancestor.
		/// </summary>
		public static TaskNode LeastCommonAncestor(TaskNode n1, TaskNode n2)
		{
			// Both depths are first equalized, then both walk up together; with a shared root they
			// meet at that root at the latest.
			Log.Assert(GetRoot(n1) == GetRoot(n2));
			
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
		/// Depth of the node.
		/// </summary>
		public static int Depth(TaskNode node)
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

		public static bool IsRoot(TaskNode node)
		{
			return node.parentNode == null;
		}

		public static string GetFullPath(TaskNode node)
		{
			if(node == null)
				return "[null]";
			
			string ret = string.Empty;
			
			while(node != null){
				
				// Builds the path root first, e.g. "/[Root]/[A]/[B]".
				ret = "/" + node + ret;
				node = node.parentNode;
			}
			return ret;
			
		}

		//////////////////////////////////////////////////////////////////

		/// <summary>
		/// Breadth-first search of the descendants for a node of the given type.
		/// </summary>
		public static TaskNode FindChild(Type t, TaskNode parent)
		{
			TaskTreeBFS bfs = new TaskTreeBFS(parent, false);

			foreach(TaskNode s in bfs)
			{
				if(t.IsAssignableFrom(s.GetType()))
				{
					return s;
				}
			}

			return null;
		}

		public static TaskNode FindParent(Type t, TaskNode node)
		{
			// Ancestors only, nearest first; the starting node is not tested.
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
