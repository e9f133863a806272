using System;
using UnityEngine;

namespace Prirerex
{
	/// <summary>
	/// Walks the descendants of a GameObject (inactive ones included).
	/// </summary>
	public class GameObjectEnumrate
	{
		/// <summary>
		/// Whether the children of the visited object are visited too.
		/// </summary>
		public enum Status
		{
			Push,
			NoPush,
		}

		/// <summary>
		/// Calls action in preorder; with includeroot, root itself too.
		/// </summary>
		public void Preorder(GameObject root, bool includeroot, Func<GameObject, Status> action)
		{
			if(includeroot)
			{
				Visit(root, action);
				return;
			}

			VisitChildren(root, action);
		}

		void Visit(GameObject go, Func<GameObject, Status> action)
		{
			if(action(go) == Status.Push){
				VisitChildren(go, action);
			}
		}

		void VisitChildren(GameObject go, Func<GameObject, Status> action)
		{
			Transform t = go.transform;

			for(int i = 0; i < t.childCount; i++)
			{
				Visit(t.GetChild(i).gameObject, action);
			}
		}
	}
}
