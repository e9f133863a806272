/*
 * Shows one of three slot-number children according to SetNumber's argument; any other number
 * hides all three.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex.Hud
{
	/// <summary>
	/// ケンチャクアワセスロット番号表示
	/// </summary>
	public class SlotNum : MonoBehaviour
	{
		GameObject slot1;
		GameObject slot2;
		GameObject slot3;

		int mNumber;

		void Awake () {
			slot1 = Util.Find( gameObject, "Slot1");
			slot2 = Util.Find( gameObject, "Slot2");
			slot3 = Util.Find( gameObject, "Slot3");

			// Starting at -1, which matches no slot, keeps the first SetNumber(1) from being
			// skipped as unchanged.
			mNumber = -1;
			SetNumber(1);
		}
	

		public void SetNumber(int n){
			if(n == mNumber){
				return;
			}
			mNumber = n;
			slot1.SetActive(n == 1);
			slot2.SetActive(n == 2);
			slot3.SetActive(n == 3);
		}
	}
}
