/*
 * Shows a prayer's image on every UITexture under this object, including inactive ones.
 * SetPrayerImage clears the old image, records the prayer and loads the new texture
 * asynchronously, then replays the optional shadow tween. Clear also runs on destroy to release
 * textures and loaded assets.
 */
using UnityEngine;
using Prirerex;

namespace Game
{
	//-------------------------------------------
	public class SkitImage : MonoBehaviour
	{
		UITexture[] uiTextures;		// UITextureのキャッシュ.
		AssetHolder assetHolder;    ///< リソースマネージャー.
		TweenPosition shadowTween;

		//-----------------------------------
		void Awake()
		{
			// The shadow is optional; the tween is played only when it exists.
			shadowTween = Util.FindAndGetComponent<TweenPosition>(gameObject, "TextureShadow", false/*nullable*/);
			assetHolder = AssetResource.MakeAssetHolder();
			// Cached once, so textures added later are not updated.
			uiTextures = gameObject.GetComponentsInChildren<UITexture>(true);
			skitObject = Util.GetComponent<SkitObject>(gameObject, true);
		}

		//-----------------------------------
		void OnDestroy()
		{
			Clear();
		}
		
		//-----------------------------------
		public void Clear()
		{
			foreach( UITexture uiTexture in uiTextures )
			{
				// Textures are detached before the holder is cleared, so no UITexture keeps a
				// released asset.
				uiTexture.mainTexture = null;
			}
			if( assetHolder != null )
			{
				assetHolder.Clear();
			}
			
			prayerInfo = null;
		}
	
	    //-----------------------------------
		public SkitObject skitObject { get; private set; }
		
	    //-----------------------------------
		public PRPrayerInfo prayerInfo { get; private set; }
		
	    //-----------------------------------
		public void SetPrayerImage(PRPrayerInfo prayer)
		{
			// Clears previous assets first, so only one prayer image is held at a time.
			Clear();
			prayerInfo = prayer;
			
			// イメージ表示.
			assetHolder.AddLoadAsset(prayer.imageAssetPath);
			assetHolder.StartLoadAsset(()=>{
				foreach( UITexture uiTexture in uiTextures )
				{
					// Every cached texture gets the same image once loading completes.
					uiTexture.mainTexture = assetHolder.GetTexture2D(prayer.imageAssetPath);
				}
				if( shadowTween != null )
				{
					shadowTween.ResetToBeginning();
					shadowTween.PlayForward();
				}
			});
		}
	}
}
