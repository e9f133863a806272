// Stand-in for NGUI (UIButton): a plain replacement so the game's scripts run outside Unity.
using System.Collections.Generic;
using UnityEngine;

/// <summary>A button: on the OnClick message it runs its onClick delegates, unless it is disabled.</summary>
public class UIButton : UIButtonColor
{
	/// <summary>The button whose onClick delegates are running.</summary>
	public static UIButton current;

	public List<EventDelegate> onClick = new List<EventDelegate>();

	bool mIsEnabled = true;

	/// <summary>Whether the button takes clicks; a disabled button shows its disabled color.</summary>
	public bool isEnabled
	{
		get { return enabled && mIsEnabled; }
		set
		{
			if (mIsEnabled == value) return;
			mIsEnabled = value;
			UpdateColor(true);
		}
	}

	/// <summary>Colors the target for the current enabled state.</summary>
	public void UpdateColor(bool instant)
	{
		SetState(isEnabled ? State.Normal : State.Disabled, instant);
	}

	void OnClick()
	{
		if (!isEnabled || current != null) return;
		current = this;
		try
		{
			EventDelegate.Execute(onClick);
		}
		finally
		{
			current = null;
		}
	}
}
