// Stand-in for NGUI (UISlider): a plain replacement so the game's scripts run outside Unity.
using UnityEngine;

/// <summary>A progress bar the user drags; the value is held the same way.</summary>
public class UISlider : UIProgressBar
{
}
