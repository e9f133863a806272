// Stand-in for NGUI (UIButtonColor): a plain replacement so the game's scripts run outside Unity.
using UnityEngine;

/// <summary>Colors a target widget by the button's state: its default color, or gray when disabled.</summary>
public class UIButtonColor : MonoBehaviour
{
	public enum State
	{
		Normal,
		Disabled,
	}

	/// <summary>The object whose widget is colored; the button's own object when not set.</summary>
	public GameObject tweenTarget;

	[SerializeField] Color disabledColor = Color.grey;

	bool mHasDefault = false;
	Color mDefaultColor = Color.white;

	/// <summary>The color of the normal state; the target widget's color until set.</summary>
	public Color defaultColor
	{
		get
		{
			if (!mHasDefault)
			{
				UIWidget w = GetTargetWidget();
				if (w != null) mDefaultColor = w.color;
				mHasDefault = true;
			}
			return mDefaultColor;
		}
		set
		{
			mDefaultColor = value;
			mHasDefault = true;
		}
	}

	UIWidget GetTargetWidget()
	{
		GameObject target = tweenTarget != null ? tweenTarget : gameObject;
		return target.GetComponent<UIWidget>();
	}

	/// <summary>Puts the button in a state and colors the target. Colors change at once (nothing is drawn).</summary>
	public void SetState(State state, bool instant)
	{
		// The normal color is taken from the widget before the first change of color.
		Color normal = defaultColor;
		Color c = state == State.Disabled ? disabledColor : normal;
		UIWidget w = GetTargetWidget();
		if (w != null) w.color = c;
	}
}
