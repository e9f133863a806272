// Stand-in for NGUI (UIScrollView): a plain replacement so the game's scripts run outside Unity.
using UnityEngine;

/// <summary>Scrolls its children inside the clip rectangle of the panel on its object. Moving the content
/// moves this transform and shifts the panel's clip offset back, so the clip stays in place on screen.</summary>
[RequireComponent(typeof(UIPanel))]
public class UIScrollView : MonoBehaviour
{
	public enum Movement
	{
		Horizontal,
		Vertical,
	}

	public Movement movement = Movement.Horizontal;

	/// <summary>Where the content rests when it is smaller than the clip, and where ResetPosition puts it.</summary>
	public UIWidget.Pivot contentPivot = UIWidget.Pivot.TopLeft;

	/// <summary>When true the content springs back inside the clip on release.</summary>
	public bool restrictWithinPanel = true;

	/// <summary>Local movement per frame that carries on after a drag and dies away.</summary>
	public Vector3 currentMomentum = Vector3.zero;

	[SerializeField] UIProgressBar mHorizontalScrollBar;
	[SerializeField] UIProgressBar mVerticalScrollBar;

	UIPanel mPanel;
	bool mPressed = false;
	bool mDragging = false;
	bool mIgnoreScrollBar = false;

	public UIPanel panel
	{
		get
		{
			if (mPanel == null) mPanel = GetComponent<UIPanel>();
			return mPanel;
		}
	}

	public UIProgressBar horizontalScrollBar
	{
		get { return mHorizontalScrollBar; }
	}

	/// <summary>Whether the content is being dragged.</summary>
	public bool isDragging
	{
		get { return mPressed && mDragging; }
	}

	public bool canMoveHorizontally
	{
		get { return movement == Movement.Horizontal; }
	}

	public bool canMoveVertically
	{
		get { return movement == Movement.Vertical; }
	}

	/// <summary>Bounds of the content widgets in this object's space.</summary>
	public Bounds bounds
	{
		get { return NGUIMath.CalculateRelativeWidgetBounds(transform, transform); }
	}

	void Start()
	{
		WatchScrollBar(mHorizontalScrollBar);
		WatchScrollBar(mVerticalScrollBar);
		UpdateScrollbars(true);
	}

	void WatchScrollBar(UIProgressBar bar)
	{
		if (bar != null) EventDelegate.Add(bar.onChange, OnScrollBar);
	}

	/// <summary>A scroll bar moved (by a caller or the user): the content follows it.</summary>
	void OnScrollBar()
	{
		if (mIgnoreScrollBar) return;
		float x = mHorizontalScrollBar != null ? mHorizontalScrollBar.value : 0f;
		float y = mVerticalScrollBar != null ? mVerticalScrollBar.value : 0f;
		SetDragAmount(x, y, false);
	}

	/// <summary>Stops a running spring.</summary>
	public void DisableSpring()
	{
		SpringPanel sp = GetComponent<SpringPanel>();
		if (sp != null) sp.enabled = false;
	}

	/// <summary>Moves the content by a local offset.</summary>
	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		Vector2 co = panel.clipOffset;
		co.x -= relative.x;
		co.y -= relative.y;
		panel.clipOffset = co;
		UpdateScrollbars(false);
	}

	/// <summary>Moves the content by a world-space offset.</summary>
	public void MoveAbsolute(Vector3 absolute)
	{
		Vector3 a = transform.InverseTransformPoint(absolute);
		Vector3 b = transform.InverseTransformPoint(Vector3.zero);
		MoveRelative(a - b);
	}

	/// <summary>The pointer went down on (or came up from) the content.</summary>
	public void Press(bool pressed)
	{
		if (pressed)
		{
			mPressed = true;
			mDragging = false;
			currentMomentum = Vector3.zero;
			DisableSpring();
		}
		else if (mPressed)
		{
			mPressed = false;
			mDragging = false;
			if (restrictWithinPanel && currentMomentum == Vector3.zero) RestrictWithinBounds(false);
		}
	}

	/// <summary>Drags the content by a screen-space delta along the axis it may move on.</summary>
	internal void Drag(Vector2 screenDelta)
	{
		if (!enabled || !mPressed) return;
		mDragging = true;
		Vector3 offset = new Vector3(screenDelta.x, screenDelta.y, 0f);
		Camera cam = UICamera.currentCamera;
		if (cam != null)
		{
			Vector3 world = cam.ScreenToWorldPoint(offset) - cam.ScreenToWorldPoint(Vector3.zero);
			offset = transform.InverseTransformPoint(world) - transform.InverseTransformPoint(Vector3.zero);
		}
		if (!canMoveHorizontally) offset.x = 0f;
		if (!canMoveVertically) offset.y = 0f;
		offset.z = 0f;
		MoveRelative(offset);
		currentMomentum = offset;
	}

	/// <summary>Carries the momentum on after a release, dying away; content that leaves the clip stops and
	/// springs back.</summary>
	void LateUpdate()
	{
		if (mPressed || currentMomentum == Vector3.zero) return;
		MoveRelative(currentMomentum);
		currentMomentum *= Mathf.Pow(0.8f, Time.unscaledDeltaTime * 30f);
		if (currentMomentum.magnitude < 0.01f) currentMomentum = Vector3.zero;
		if (restrictWithinPanel && RestrictWithinBounds(false)) currentMomentum = Vector3.zero;
	}

	/// <summary>Puts the content at its pivot (top left, or centered).</summary>
	public void ResetPosition()
	{
		Vector2 po = NGUIMath.GetPivotOffset(contentPivot);
		SetDragAmount(po.x, 1f - po.y, false);
		UpdateScrollbars(true);
	}

	/// <summary>Scrolls to a share of the scrollable range on each axis: x 0 = left edge, 1 = right edge;
	/// y 0 = top edge, 1 = bottom edge.</summary>
	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		Bounds b = bounds;
		Vector4 clip = panel.finalClipRegion;
		float hx = clip.z * 0.5f;
		float hy = clip.w * 0.5f;

		// Range of the clip center that keeps the clip inside the content.
		float left = b.min.x + hx;
		float right = b.max.x - hx;
		float top = b.max.y - hy;
		float bottom = b.min.y + hy;
		if (right < left) right = left = (b.min.x + b.max.x) * 0.5f;
		if (top < bottom) top = bottom = (b.min.y + b.max.y) * 0.5f;

		Vector3 move = Vector3.zero;
		if (canMoveHorizontally) move.x = clip.x - Mathf.Lerp(left, right, x);
		if (canMoveVertically) move.y = clip.y - Mathf.Lerp(top, bottom, y);
		if (move != Vector3.zero)
		{
			mIgnoreScrollBar = true;
			MoveRelative(move);
			mIgnoreScrollBar = false;
		}
		if (updateScrollbars) UpdateScrollbars(false);
	}

	/// <summary>Puts the content back where the scroll bars say.</summary>
	public void UpdatePosition()
	{
		if (mHorizontalScrollBar != null || mVerticalScrollBar != null) OnScrollBar();
		else RestrictWithinBounds(true);
	}

	/// <summary>Sets the scroll bars from where the content is.</summary>
	public void UpdateScrollbars(bool recalculateBounds = true)
	{
		if (mHorizontalScrollBar == null && mVerticalScrollBar == null) return;
		Bounds b = bounds;
		Vector4 clip = panel.finalClipRegion;
		mIgnoreScrollBar = true;
		if (mHorizontalScrollBar != null)
		{
			float clipMin = clip.x - clip.z * 0.5f;
			SetScrollBar(mHorizontalScrollBar, clipMin - b.min.x, b.size.x, clip.z);
		}
		if (mVerticalScrollBar != null)
		{
			float clipMax = clip.y + clip.w * 0.5f;
			SetScrollBar(mVerticalScrollBar, b.max.y - clipMax, b.size.y, clip.w);
		}
		mIgnoreScrollBar = false;
	}

	static void SetScrollBar(UIProgressBar bar, float scrolled, float contentSize, float viewSize)
	{
		float range = contentSize - viewSize;
		bar.value = range > 0f ? scrolled / range : 0f;
	}

	/// <summary>Brings the content back inside the clip (or to its pivot when it is smaller). Returns whether it
	/// had to move; instant moves at once, otherwise a spring carries it.</summary>
	public bool RestrictWithinBounds(bool instant)
	{
		Bounds b = bounds;
		Vector4 clip = panel.finalClipRegion;
		Vector3 offset = Vector3.zero;
		if (canMoveHorizontally) offset.x = ConstrainAxis(b.min.x, b.max.x, clip.x - clip.z * 0.5f, clip.x + clip.z * 0.5f, NGUIMath.GetPivotOffset(contentPivot).x);
		if (canMoveVertically) offset.y = ConstrainAxis(b.min.y, b.max.y, clip.y - clip.w * 0.5f, clip.y + clip.w * 0.5f, NGUIMath.GetPivotOffset(contentPivot).y);
		if (offset.sqrMagnitude < 0.0001f) return false;

		if (instant)
		{
			MoveRelative(offset);
			currentMomentum = Vector3.zero;
		}
		else
		{
			SpringPanel.Begin(gameObject, transform.localPosition + offset, 13f);
		}
		return true;
	}

	/// <summary>How far content [min, max] must move so it covers the view [vmin, vmax]; content smaller than
	/// the view is placed by the pivot (0 = low edge, 0.5 = center, 1 = high edge).</summary>
	static float ConstrainAxis(float min, float max, float vmin, float vmax, float pivot)
	{
		if (max - min < vmax - vmin)
		{
			float target = Mathf.Lerp(vmin, vmax - (max - min), pivot);
			return target - min;
		}
		if (min > vmin) return vmin - min;
		if (max < vmax) return vmax - max;
		return 0f;
	}
}
