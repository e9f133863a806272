// Stand-in for NGUI (UIButtonScale): a plain replacement so the game's scripts run outside Unity.
using UnityEngine;

/// <summary>Scales a target while the button is pressed and brings it back on release.</summary>
public class UIButtonScale : MonoBehaviour
{
	/// <summary>The transform scaled; the button's own when not set.</summary>
	public Transform tweenTarget;

	[SerializeField] Vector3 pressed = new Vector3(1.05f, 1.05f, 1.05f);

	Vector3 mScale;
	bool mHasScale = false;

	void OnPress(bool isPressed)
	{
		if (!enabled) return;
		Transform target = tweenTarget != null ? tweenTarget : transform;
		if (!mHasScale)
		{
			mScale = target.localScale;
			mHasScale = true;
		}
		target.localScale = isPressed ? Vector3.Scale(mScale, pressed) : mScale;
	}
}
