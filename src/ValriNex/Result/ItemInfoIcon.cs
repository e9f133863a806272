using UnityEngine;
using Game;

namespace ValriNex.Result {
	/// <summary>
	/// An item's icon. A URL path is downloaded; any other path is a resource.
	/// </summary>
	[RequireComponent(typeof(UITexture))]
	public class ItemInfoIcon : MonoBehaviour {
		public void SetIcon(ItemInfo info) {
			UITexture uiTexture = Prirerex.Util.GetComponent<UITexture>(gameObject, true);
			if(info.isHttpResourcePath) {
				// The old icon is cleared so a reused icon shows nothing while the download runs.
				uiTexture.mainTexture = null;
				StartCoroutine(GeneUtil.coTextureLoad(info.iconResourcePath, (Texture2D _tex) => {
					uiTexture.mainTexture = _tex;
				}));
			}
			else {
				uiTexture.mainTexture = Prirerex.Util.ResourceLoad<Texture2D>(info.iconResourcePath, false);
			}
		}
	}
}
