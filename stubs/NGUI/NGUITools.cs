// Stand-in for NGUI (NGUITools): a plain replacement so the game's scripts run outside Unity.
using UnityEngine;

/// <summary>Helpers over the object tree used by the UI.</summary>
public static class NGUITools
{
	/// <summary>The component on the object or its nearest parent that has one.</summary>
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		return FindInParents<T>(go.transform);
	}

	public static T FindInParents<T>(Transform trans) where T : Component
	{
		for (Transform t = trans; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}

	/// <summary>Whether the object is active in the tree.</summary>
	public static bool GetActive(GameObject go)
	{
		return go != null && go.activeInHierarchy;
	}

	/// <summary>Marks an object as changed for the editor; there is no editor here.</summary>
	public static void SetDirty(Object obj) { }
}
