// Stand-in for NGUI (UIInput): a plain replacement so the game's scripts run outside Unity.
using System.Collections.Generic;
using UnityEngine;

/// <summary>A text field: holds its value and runs onChange when the value changes.</summary>
public class UIInput : MonoBehaviour
{
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] string mValue = "";

	public string value
	{
		get { return mValue; }
		set
		{
			string v = value ?? "";
			if (mValue == v) return;
			mValue = v;
			EventDelegate.Execute(onChange);
		}
	}

	/// <summary>The value under its older name.</summary>
	public string text
	{
		get { return value; }
		set { this.value = value; }
	}
}
