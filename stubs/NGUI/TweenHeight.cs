// Stand-in for NGUI (TweenHeight): a plain replacement so the game's scripts run outside Unity.
using UnityEngine;

/// <summary>Tweens the height of the widget on its object.</summary>
public class TweenHeight : UITweener
{
	public int from = 100;
	public int to = 100;

	UIWidget mWidget;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		if (mWidget == null) mWidget = GetComponent<UIWidget>();
		if (mWidget != null) mWidget.height = Mathf.RoundToInt(Mathf.Lerp(from, to, factor));
	}
}
