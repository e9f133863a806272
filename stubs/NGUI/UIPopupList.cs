// Stand-in for NGUI (UIPopupList): a plain replacement so the game's scripts run outside Unity.
using System.Collections.Generic;
using UnityEngine;

/// <summary>A drop-down list: holds its items and the chosen value; a change of value runs onChange.</summary>
public class UIPopupList : MonoBehaviour
{
	public List<string> items = new List<string>();

	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] string mSelectedItem;

	public string value
	{
		get { return mSelectedItem; }
		set
		{
			if (mSelectedItem == value) return;
			mSelectedItem = value;
			EventDelegate.Execute(onChange);
		}
	}

	public void AddItem(string text)
	{
		items.Add(text);
	}

	/// <summary>Removes every item.</summary>
	public void Clear()
	{
		items.Clear();
	}
}
