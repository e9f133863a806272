// Stand-in for NGUI (UIToggle): a plain replacement so the game's scripts run outside Unity.
using System.Collections.Generic;
using UnityEngine;

/// <summary>An on/off switch: a click flips it. A change of value runs onChange.</summary>
public class UIToggle : MonoBehaviour
{
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] bool mValue = false;

	public bool value
	{
		get { return mValue; }
		set { Set(value); }
	}

	void OnClick()
	{
		if (!enabled) return;
		value = !value;
	}

	void Set(bool state)
	{
		if (mValue == state) return;
		mValue = state;
		EventDelegate.Execute(onChange);
	}
}
