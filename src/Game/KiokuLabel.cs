using UnityEngine;

namespace Game
{
	/// <summary>
	/// The name label of a memory piece (kioku).
	/// </summary>
	public class KiokuLabel : MonoBehaviour
	{
		/// <summary>
		/// Shows the name of the given memory piece type.
		/// </summary>
		public void SetKiokuLabel(int type)
		{
			UILabel label = Prirerex.Util.GetCompontInChildren<UILabel>(this.gameObject, true);
			label.text = GameData.getItemName((int)GameManager.ItemType.MemoryPiece, type);
		}
	}
}
