/*
 * Keeps one live object per name: Awake strips "(Clone)", destroys the newcomer when the name is
 * taken, or else registers it for getObject.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SingleObject : MonoBehaviour
{
	private static Dictionary<string, SingleObject> singleObjects = new Dictionary<string, SingleObject>();

	public static SingleObject getObject(string name)
	{
		SingleObject singleObject = null;
		SingleObject.singleObjects.TryGetValue(name, out singleObject);
		return singleObject;
	}

	private void Awake()
	{
		base.name = base.name.Replace("(Clone)", string.Empty);
		// A destroyed entry compares equal to null in Unity, so a new object can take over its
		// name.
		if (SingleObject.singleObjects.ContainsKey(base.name) && SingleObject.singleObjects[base.name] != null)
		{
			base.gameObject.SetActive(false);
			UnityEngine.Object.DestroyObject(base.gameObject);
		}
		else
		{
			SingleObject.singleObjects[base.name] = this;
		}
	}
}
