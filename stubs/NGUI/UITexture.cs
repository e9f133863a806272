// Stand-in for NGUI (UITexture): a plain replacement so the game's scripts run outside Unity.
using UnityEngine;

/// <summary>A widget that shows a whole texture; holds the texture.</summary>
public class UITexture : UIBasicSprite
{
	[SerializeField] Texture mTexture;

	public Texture mainTexture
	{
		get { return mTexture; }
		set { mTexture = value; }
	}
}
