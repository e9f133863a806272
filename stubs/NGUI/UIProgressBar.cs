// Stand-in for NGUI (UIProgressBar): a plain replacement so the game's scripts run outside Unity.
using System.Collections.Generic;
using UnityEngine;

/// <summary>A bar with a value of 0..1; a change of value runs onChange. A filled foreground sprite follows the value.</summary>
public class UIProgressBar : MonoBehaviour
{
	public UIWidget foregroundWidget;

	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] protected float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (mValue == v) return;
			mValue = v;
			UpdateForeground();
			EventDelegate.Execute(onChange);
		}
	}

	/// <summary>Shows the value on the foreground (a filled sprite takes it as its fill amount).</summary>
	void UpdateForeground()
	{
		UIBasicSprite sprite = foregroundWidget as UIBasicSprite;
		if (sprite != null && sprite.type == UIBasicSprite.Type.Filled) sprite.fillAmount = mValue;
	}
}
