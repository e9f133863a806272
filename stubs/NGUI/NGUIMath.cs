// Stand-in for NGUI (NGUIMath): a plain replacement so the game's scripts run outside Unity.
using UnityEngine;

/// <summary>Bounds of widgets, computed from their sizes, pivots and transforms.</summary>
public static class NGUIMath
{
	/// <summary>Where a pivot lies within a rectangle: x from the left, y from the bottom (0..1).</summary>
	internal static Vector2 GetPivotOffset(UIWidget.Pivot pv)
	{
		Vector2 v = Vector2.zero;
		if (pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Bottom) v.x = 0.5f;
		else if (pv == UIWidget.Pivot.TopRight || pv == UIWidget.Pivot.Right || pv == UIWidget.Pivot.BottomRight) v.x = 1f;
		if (pv == UIWidget.Pivot.Left || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Right) v.y = 0.5f;
		else if (pv == UIWidget.Pivot.TopLeft || pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.TopRight) v.y = 1f;
		return v;
	}

	/// <summary>Bounds of the widgets under trans, in world space.</summary>
	public static Bounds CalculateAbsoluteWidgetBounds(Transform trans)
	{
		return CalculateBounds(null, trans, false, true);
	}

	/// <summary>Bounds of the widgets under trans, in trans's own space.</summary>
	public static Bounds CalculateRelativeWidgetBounds(Transform trans)
	{
		return CalculateBounds(trans, trans, false, true);
	}

	public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content)
	{
		return CalculateBounds(relativeTo, content, false, true);
	}

	public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content, bool considerInactive)
	{
		return CalculateBounds(relativeTo, content, considerInactive, true);
	}

	/// <summary>Bounds of the widgets of content (and its children when considerChildren), in relativeTo's space.
	/// Inactive objects and disabled widgets count only with considerInactive. No widget gives empty bounds at zero.</summary>
	public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content, bool considerInactive, bool considerChildren)
	{
		return CalculateBounds(relativeTo, content, considerInactive, considerChildren);
	}

	static Bounds CalculateBounds(Transform relativeTo, Transform content, bool considerInactive, bool considerChildren)
	{
		if (content == null) return new Bounds(Vector3.zero, Vector3.zero);

		UIWidget[] widgets;
		if (considerChildren)
		{
			widgets = content.GetComponentsInChildren<UIWidget>(considerInactive);
		}
		else
		{
			UIWidget own = content.GetComponent<UIWidget>();
			widgets = own != null ? new UIWidget[] { own } : new UIWidget[0];
		}

		bool any = false;
		Vector3 min = Vector3.zero;
		Vector3 max = Vector3.zero;
		for (int i = 0; i < widgets.Length; ++i)
		{
			UIWidget w = widgets[i];
			if (!considerInactive && (!w.enabled || !w.gameObject.activeInHierarchy)) continue;

			Vector3[] corners = w.localCorners;
			for (int j = 0; j < corners.Length; ++j)
			{
				Vector3 p = w.transform.TransformPoint(corners[j]);
				if (relativeTo != null) p = relativeTo.InverseTransformPoint(p);
				if (!any)
				{
					min = p;
					max = p;
					any = true;
				}
				else
				{
					min = Vector3.Min(min, p);
					max = Vector3.Max(max, p);
				}
			}
		}
		if (!any) return new Bounds(Vector3.zero, Vector3.zero);
		Bounds b = new Bounds(min, Vector3.zero);
		b.Encapsulate(max);
		return b;
	}
}
