// Stand-in for NGUI (UIPanel): a plain replacement so the game's scripts run outside Unity.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Holds a group of widgets, their alpha and depth, and the clip rectangle that scroll views move.</summary>
public class UIPanel : UIRect
{
	[SerializeField] float mAlpha = 1f;
	[SerializeField] int mDepth = 0;
	[SerializeField] Vector2 mClipOffset = Vector2.zero;
	[SerializeField] Vector4 mClipRange = Vector4.zero;

	/// <summary>The widgets this panel holds (found at run time, not copied with the object).</summary>
	[System.NonSerialized] public List<UIWidget> widgets = new List<UIWidget>();

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	/// <summary>Offset of the clip rectangle from its base position (moved as the content scrolls).</summary>
	public Vector2 clipOffset
	{
		get { return mClipOffset; }
		set { mClipOffset = value; }
	}

	/// <summary>The clip rectangle in the panel's local space: center x, y (offset included) and width, height.
	/// A panel without a clip size covers the screen.</summary>
	public Vector4 finalClipRegion
	{
		get
		{
			float w = mClipRange.z > 0f ? mClipRange.z : Screen.width;
			float h = mClipRange.w > 0f ? mClipRange.w : Screen.height;
			return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, w, h);
		}
	}

	internal void AddWidget(UIWidget w)
	{
		if (w != null && !widgets.Contains(w)) widgets.Add(w);
	}

	/// <summary>Lets go of a widget; it finds its panel again on next use.</summary>
	public void RemoveWidget(UIWidget w)
	{
		if (w == null) return;
		widgets.Remove(w);
		w.panel = null;
	}

	/// <summary>Drops destroyed widgets and orders the rest by depth. Nothing is drawn.</summary>
	public void Refresh()
	{
		widgets.RemoveAll(w => w == null);
		widgets.Sort((a, b) => a.depth.CompareTo(b.depth));
	}

	/// <summary>The panel over a transform (itself or its nearest parent); with createIfMissing one is added
	/// to the top of the tree when there is none.</summary>
	public static UIPanel Find(Transform trans, bool createIfMissing)
	{
		if (trans == null) return null;
		UIPanel panel = NGUITools.FindInParents<UIPanel>(trans);
		if (panel == null && createIfMissing)
		{
			Transform root = trans;
			while (root.parent != null) root = root.parent;
			panel = root.gameObject.AddComponent<UIPanel>();
		}
		return panel;
	}
}
