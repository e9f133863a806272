using UnityEngine;

namespace Game
{
	/// <summary>
	/// The icon of a reward or present item on a UITexture.
	/// </summary>
	[RequireComponent(typeof(UITexture))]
	public class ItemIconImage : MonoBehaviour
	{
		/// <summary>
		/// Shows the icon of the item; type 0 shows the empty item.
		/// </summary>
		public void SetItemIcon(int item_type, int item_id)
		{
			UITexture uiTexture = Prirerex.Util.GetComponent<UITexture>(this.gameObject, true);
			GameData.getItemIcon(item_type, item_id, uiTexture);
		}
	}
}
