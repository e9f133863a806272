using UnityEngine;

namespace Game
{
	/// <summary>
	/// The icon of a memory piece (kioku) on a UITexture.
	/// </summary>
	[RequireComponent(typeof(UITexture))]
	public class KiokuIcon : MonoBehaviour
	{
		/// <summary>
		/// Shows the icon of the given memory piece type; types above 6 load their image from the
		/// master's URL.
		/// </summary>
		public void SetKiokuIcon(int type)
		{
			UITexture uiTexture = Prirerex.Util.GetComponent<UITexture>(this.gameObject, true);
			GameData.getItemIcon((int)GameManager.ItemType.MemoryPiece, type, uiTexture);
		}
	}
}
