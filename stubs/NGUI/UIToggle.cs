// Stand-in for NGUI (UIToggle): a plain replacement so the game's scripts run outside Unity.
using System.Collections.Generic;
using UnityEngine;

/// <summary>An on/off switch: a click flips it; toggles of one group (group != 0) are exclusive. A change
/// of value runs onChange.</summary>
public class UIToggle : MonoBehaviour
{
	/// <summary>The toggle whose onChange delegates are running.</summary>
	public static UIToggle current;

	static readonly List<UIToggle> sList = new List<UIToggle>();

	/// <summary>Toggles sharing a non-zero group: turning one on turns the others off.</summary>
	public int group = 0;

	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] bool mValue = false;

	public bool value
	{
		get { return mValue; }
		set { Set(value); }
	}

	void OnEnable()
	{
		if (!sList.Contains(this)) sList.Add(this);
	}

	void OnDisable()
	{
		sList.Remove(this);
	}

	void OnClick()
	{
		if (!enabled) return;
		// In a group a click turns the toggle on; the others go off.
		if (group != 0) value = true;
		else value = !value;
	}

	void Set(bool state)
	{
		if (mValue == state) return;
		mValue = state;
		if (state && group != 0)
		{
			UIToggle[] others = sList.ToArray();
			for (int i = 0; i < others.Length; ++i)
			{
				UIToggle t = others[i];
				if (t != this && t != null && t.group == group) t.Set(false);
			}
		}
		UIToggle before = current;
		current = this;
		EventDelegate.Execute(onChange);
		current = before;
	}
}
