// Stand-in for NGUI (UIScrollBar): a plain replacement so the game's scripts run outside Unity.
using UnityEngine;

/// <summary>A scroll bar: its value is the scroll position (0..1).</summary>
public class UIScrollBar : UISlider
{
}
