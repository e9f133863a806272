// Stand-in for NGUI (TweenPosition): a plain replacement so the game's scripts run outside Unity.
using UnityEngine;

/// <summary>Tweens the local position of its object.</summary>
public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localPosition = Vector3.Lerp(from, to, factor);
	}
}
