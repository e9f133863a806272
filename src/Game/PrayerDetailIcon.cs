/*
 * Fills a small prayer icon with its face texture, rarity frame, nation frame and group gene
 * sprite. The icon is hidden when there is no prayer or its user_prayers_id is empty.
 */
using UnityEngine;

namespace Game
{
	public class PrayerDetailIcon : MonoBehaviour
	{
		public void SetParam( GameData.PrayerParam param )
		{
			GameObject icon_prayer = Prirerex.Util.Find( gameObject, "icon_prayer", true );

			UITexture texture = Prirerex.Util.FindAndGetComponent<UITexture>( gameObject, "charface", true );
			UISprite rarity = Prirerex.Util.FindAndGetComponent<UISprite>( gameObject, "rarity", true );
			UISprite prayer_group = Prirerex.Util.FindAndGetComponent<UISprite>( gameObject, "nation", true );
			UISprite uru = Prirerex.Util.FindAndGetComponent<UISprite>( gameObject, "uru", true );
			if( param != null )
			{
				GeneAsset.GetPrayerIcon( texture, param );
				// Indexed by prayer_rarity, which must be 0 to 4; rarity 2 gives
				// char_icon_prayerframe_uncommon3, and group 7 below gives
				// char_icon_prayerframe2_07.
				string[] rarity_str = new string[5]{ "", "common", "uncommon", "rare", "srare" };
				rarity.spriteName = string.Format( "char_icon_prayerframe_{0}3", rarity_str[param.master.prayer_rarity] );
				prayer_group.spriteName = string.Format( "char_icon_prayerframe2_{0:D2}", param.master.prayer_group );
				uru.spriteName = string.Format( "icon_uru_{0:D2}", param.master.prayer_groupgene1 );
				
			}
			icon_prayer.SetActive( param != null && param.param.user_prayers_id != string.Empty );
		}
	}
}
