// Stand-in for NGUI (UIDragScrollView): a plain replacement so the game's scripts run outside Unity.
using UnityEngine;

/// <summary>Passes the presses and drags its object receives on to the scroll view above it.</summary>
public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;

	UIScrollView GetScrollView()
	{
		if (scrollView == null) scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
		return scrollView;
	}

	void OnPress(bool pressed)
	{
		UIScrollView sv = GetScrollView();
		if (sv != null && enabled && NGUITools.GetActive(gameObject)) sv.Press(pressed);
	}

	void OnDrag(Vector2 delta)
	{
		UIScrollView sv = GetScrollView();
		if (sv != null && enabled && NGUITools.GetActive(gameObject)) sv.Drag(delta);
	}
}
