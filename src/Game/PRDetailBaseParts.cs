/*
 * Fills a prayer's name, album number, voice credit and rarity jewels from its master data, and
 * looks the labels up again on every call.
 */
using UnityEngine;

namespace Game
{
	public class PRDetailBaseParts : MonoBehaviour
	{
		public void SetPrayer(PRPrayerInfo info)
		{
			UILabel prayerNameLabel = Prirerex.Util.FindAndGetComponent<UILabel>(gameObject, "label_name");
			UILabel prayerIdLabel = Prirerex.Util.FindAndGetComponent<UILabel>(gameObject, "label_id");
			UILabel prayerCvLabel = Prirerex.Util.FindAndGetComponent<UILabel>(gameObject, "label_cv");
			prayerNameLabel.text = info.master.prayer_name;
			// D3 pads to three digits, so album number 7 shows as "007".
			prayerIdLabel.text = string.Format("{0:D3}", info.master.prayer_album_no);
			if( info.hasVoice)
			{
				prayerCvLabel.text = string.Format("CV:{0}", info.master.character_voice);
			}
			else
			{
				prayerCvLabel.text = string.Empty;
			}
			// A jewel is shown when its index is below the rarity, so rarity 3 shows jewel1 to
			// jewel3 and hides jewel4 and jewel5. Jewel nodes that are not found are skipped.
			for(int i=0;i<5;i++)
			{
				var uisprite = Prirerex.Util.FindAndGetComponent<UISprite>(gameObject, "rarity/jewel" + (i+1), false);
				if( uisprite != null)
				{
					uisprite.gameObject.SetActive(i < info.master.prayer_rarity);
				}
			}
		}
	}
}
