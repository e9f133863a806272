/*
 * Lays out a warrior's four prayer slots. Each occupied slot gets its prayer, slots up to the
 * warrior's slot limit are shown empty, and the rest are hidden. SetParam rebuilds base_list from
 * the four prayer_base children on every call.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
	public partial class WarriorView : MonoBehaviour
	{

		public class _PrayerSlot : MonoBehaviour
		{

			public List<_PrayerSlotItem> base_list;
			public System.Action slotExtend;
			public void SetParam( GameData.WarriorParam param , bool edit = false)
			{
				UISprite cap01 = Prirerex.Util.FindAndGetComponent<UISprite>( gameObject,"cap01" , true );
				UISprite cap02 = Prirerex.Util.FindAndGetComponent<UISprite>( gameObject,"cap02" , true );
				UISprite cap03 = Prirerex.Util.FindAndGetComponent<UISprite>( gameObject,"cap03" , true );
				UISprite cap04 = Prirerex.Util.FindAndGetComponent<UISprite>( gameObject,"cap04" , true );

				GameObject slotlock01 = Prirerex.Util.Find(gameObject, "slotlock01", true);
				GameObject slotlock02 = Prirerex.Util.Find(gameObject, "slotlock02", true);
				GameObject slotlock03 = Prirerex.Util.Find(gameObject, "slotlock03", true);
				GameObject slotlock04 = Prirerex.Util.Find(gameObject, "slotlock04", true);

				_PrayerSlotItem p1 = Prirerex.Util.FindAndAddComponentIfNotExist<_PrayerSlotItem>( gameObject, "prayer_base01" );
				_PrayerSlotItem p2 = Prirerex.Util.FindAndAddComponentIfNotExist<_PrayerSlotItem>( gameObject, "prayer_base02" );
				_PrayerSlotItem p3 = Prirerex.Util.FindAndAddComponentIfNotExist<_PrayerSlotItem>( gameObject, "prayer_base03" );
				_PrayerSlotItem p4 = Prirerex.Util.FindAndAddComponentIfNotExist<_PrayerSlotItem>( gameObject, "prayer_base04" );

				// Rebuilt in slot order, so index cnt maps to the child prayer_base numbered
				// cnt+1.
				base_list = new List<_PrayerSlotItem>();
				base_list.Add( p1 );
				base_list.Add( p2 );
				base_list.Add( p3 );
				base_list.Add( p4 );

				var b = true;
				cap01.spriteName = b ? "warrior_base_prayerslotcap" : "warrior_base_prayerslotcap_shadow";
				cap02.spriteName = b ? "warrior_base_prayerslotcap" : "warrior_base_prayerslotcap_shadow";
				cap03.spriteName = b ? "warrior_base_prayerslotcap" : "warrior_base_prayerslotcap_shadow";
				cap04.spriteName = b ? "warrior_base_prayerslotcap" : "warrior_base_prayerslotcap_shadow";

				int cnt = 0;
				// With a null param the lock objects are left untouched and cnt stays 0, so all
				// four slots are hidden below.
				if( param != null )
				{
					slotlock01.SetActive( false );
					slotlock02.SetActive( false );
					slotlock03.SetActive( false );
					slotlock04.SetActive( false );

					// Occupied slots come first, numbered from 1. slot_list and warrior_slot_max
					// must not exceed four, since they index base_list directly.
					foreach( WebAPIData.WarriorSlotList slot in param.param.slot_list )
					{
						GameData.PrayerParam prayer_param = GameData.GetPrayerParam( slot.user_prayers_id );
						base_list[cnt].gameObject.SetActive( true );
						base_list[cnt].SetParam( prayer_param, cnt+1 );

						cnt++;
					}
					// Remaining slots up to warrior_slot_max are shown empty. Example: two prayers
					// and a max of 3 fill slots 1 and 2, leave slot 3 empty, and the loop below
					// hides slot 4.
					for( ; cnt < param.param.warrior_slot_max; cnt++ )
					{
						base_list[cnt].gameObject.SetActive( true );
						base_list[cnt].SetParam( null, cnt + 1 );
					}
				}

				for ( ; cnt < 4; cnt++)
				{
					base_list[cnt].gameObject.SetActive(false);
				}
			}
			void SlotExtend()
			{
				if( slotExtend != null )
					slotExtend();
			}
		}
	}
}
