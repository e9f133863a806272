/*
 * Finds the numbered PrayerIcon images once in Awake, then fills them in order from a prayer
 * array, stopping at whichever of the two runs out first.
 */
using UnityEngine;

namespace ValriNex {
	public class GRConfirmPrayerIconParent : MonoBehaviour {
		private CharacterImage[] characterImages;

		private void Awake() {
			characterImages = Prirerex.Util.FindComponentsNumbering<CharacterImage>(this.gameObject,"PrayerIcon{0}/Image",true);
		}

		public void SetIcons(CharacterDataMaker maker, PrayerInfo[] prayers) {
			for (int i = 0; i < characterImages.Length && i < prayers.Length; ++i) {
				characterImages[i].SetPrayerIcon(maker,prayers[i]);
			}
		}

	}

}
