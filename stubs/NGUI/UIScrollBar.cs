// Stand-in for NGUI (UIScrollBar): a plain replacement so the game's scripts run outside Unity.
using UnityEngine;

/// <summary>A scroll bar: its value is the scroll position (0..1) and barSize the visible share of the content.</summary>
public class UIScrollBar : UISlider
{
	[SerializeField] float mSize = 1f;

	public float barSize
	{
		get { return mSize; }
		set { mSize = Mathf.Clamp01(value); }
	}
}
