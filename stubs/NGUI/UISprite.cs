// Stand-in for NGUI (UISprite): a plain replacement so the game's scripts run outside Unity.
using UnityEngine;

/// <summary>A sprite taken by name from an atlas; holds the atlas and the name.</summary>
public class UISprite : UIBasicSprite
{
	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName;

	public UIAtlas atlas
	{
		get { return mAtlas; }
		set { mAtlas = value; }
	}

	public string spriteName
	{
		get { return mSpriteName; }
		set { mSpriteName = value; }
	}
}
