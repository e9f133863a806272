// Stand-in for NGUI (UIInput): a plain replacement so the game's scripts run outside Unity.
using System.Collections.Generic;
using UnityEngine;

/// <summary>A text field: holds its value (shown on its label), runs onChange when the value changes and
/// onSubmit when it is submitted.</summary>
public class UIInput : MonoBehaviour
{
	/// <summary>The input whose delegates are running.</summary>
	public static UIInput current;

	/// <summary>The label that shows the value.</summary>
	public UILabel label;

	/// <summary>Most characters the value may hold (0 = no limit).</summary>
	public int characterLimit = 0;

	public List<EventDelegate> onChange = new List<EventDelegate>();
	public List<EventDelegate> onSubmit = new List<EventDelegate>();

	[SerializeField] string mValue = "";

	public string value
	{
		get { return mValue; }
		set
		{
			string v = value ?? "";
			if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
			if (mValue == v) return;
			mValue = v;
			if (label != null) label.text = v;
			Run(onChange);
		}
	}

	/// <summary>The value under its older name.</summary>
	public string text
	{
		get { return value; }
		set { this.value = value; }
	}

	/// <summary>Submits the value: runs onSubmit.</summary>
	public void Submit()
	{
		Run(onSubmit);
	}

	void Run(List<EventDelegate> list)
	{
		UIInput before = current;
		current = this;
		EventDelegate.Execute(list);
		current = before;
	}
}
