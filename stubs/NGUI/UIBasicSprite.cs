// Stand-in for NGUI (UIBasicSprite): a plain replacement so the game's scripts run outside Unity.
using UnityEngine;

/// <summary>Base of sprites and textures: how the image is laid out and how much of it is filled.</summary>
public abstract class UIBasicSprite : UIWidget
{
	public enum Type
	{
		Simple,
		Filled,
	}

	public enum FillDirection
	{
		Horizontal,
	}

	[SerializeField] protected Type mType = Type.Simple;
	[SerializeField] protected FillDirection mFillDirection = FillDirection.Horizontal;
	[SerializeField] protected float mFillAmount = 1f;

	public Type type
	{
		get { return mType; }
		set { mType = value; }
	}

	public FillDirection fillDirection
	{
		get { return mFillDirection; }
		set { mFillDirection = value; }
	}

	/// <summary>The filled share of the image, 0..1.</summary>
	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}
}
