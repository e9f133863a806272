// Stand-in for NGUI (TweenAlpha): a plain replacement so the game's scripts run outside Unity.
using UnityEngine;

/// <summary>Tweens the alpha of the widget or panel on its object.</summary>
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	UIRect mRect;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		if (mRect == null) mRect = GetComponent<UIRect>();
		if (mRect != null) mRect.alpha = Mathf.Lerp(from, to, factor);
	}
}
