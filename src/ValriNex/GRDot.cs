/*
 * One dot per prayer. Its icon is drawn twice, in color and in gray, and SetSelected fades in
 * exactly one of the two. A dot that has just been given a prayer starts out selected.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex
{
	public class GRDot : MonoBehaviour
	{

		public PrayerInfo prayerInfo { get; private set; }


		private CharacterImage characterImage;

		private CharacterImage characterImageGray;


		private void Awake() {
			this.characterImage = Util.FindAndGetComponent<CharacterImage>(this.gameObject,"icon",true);
			this.characterImageGray = Util.FindAndGetComponent<CharacterImage>(this.gameObject,"icon_gray",true);
		}

		public void SetPrayerInfo(CharacterDataMaker maker, PrayerInfo prayer) {
			this.prayerInfo = prayer;
			this.characterImage.SetPrayerIcon(maker,prayer);
			this.characterImageGray.SetPrayerIcon(maker,prayer);
			this.SetSelected(true);
		}

		/// <summary>
		/// true shows the colored icon and hides the gray one; false does the reverse.
		/// </summary>
		public void SetSelected(bool flg) {
			
			FadeSetActive.Get(this.characterImage.gameObject).SetActive(flg);
			FadeSetActive.Get(this.characterImageGray.gameObject).SetActive(!flg);

		}

	}
}
