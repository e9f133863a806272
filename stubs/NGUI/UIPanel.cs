// Stand-in for NGUI (UIPanel): a plain replacement so the game's scripts run outside Unity.
using UnityEngine;

/// <summary>Holds the alpha and depth of a group of widgets, and the clip rectangle that scroll views move.</summary>
public class UIPanel : UIRect
{
	[SerializeField] float mAlpha = 1f;
	[SerializeField] int mDepth = 0;
	[SerializeField] Vector2 mClipOffset = Vector2.zero;
	[SerializeField] Vector4 mClipRange = Vector4.zero;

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

	/// <summary>Lets go of a widget; it finds its panel again on next use.</summary>
	public void RemoveWidget(UIWidget w)
	{
		if (w != null) w.panel = null;
	}

	/// <summary>Nothing is drawn, so there is nothing to rebuild.</summary>
	public void Refresh() { }

	/// <summary>The panel over a transform (itself or its nearest parent). The game never asks for one to be
	/// created when there is none.</summary>
	public static UIPanel Find(Transform trans, bool createIfMissing)
	{
		return NGUITools.FindInParents<UIPanel>(trans);
	}
}
