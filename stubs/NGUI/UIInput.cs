// Stand-in for NGUI (UIInput): a plain replacement so the game's scripts run outside Unity.
using System.Collections.Generic;
using UnityEngine;

/// <summary>A text field: holds its value and runs onChange when the value changes.</summary>
public class UIInput : MonoBehaviour
{
	/// <summary>The input whose delegates are running.</summary>
	public static UIInput current;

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
			Run(onChange);
		}
	}

	/// <summary>The value under its older name.</summary>
	public string text
	{
		get { return value; }
		set { this.value = value; }
	}

	void Run(List<EventDelegate> list)
	{
		UIInput before = current;
		current = this;
		EventDelegate.Execute(list);
		current = before;
	}
}
