/*
 * Shows one prayer slot: it stores the prayer, builds the icon through PrayerIcon.CreateSet, and
 * keeps an optional guide sprite, which SetParam hides.
 */
using UnityEngine;

namespace Game
{
	public partial class WarriorView : MonoBehaviour
	{

		public class _PrayerSlotItem : MonoBehaviour
		{
			public PrayerIcon icon;

			public UISprite pguide;
			public GameData.PrayerParam _param;
			public void SetParam( GameData.PrayerParam param , int no = 0 )
			{
				_param = param;
				GameObject icon_prayer = Prirerex.Util.Find( gameObject, "icon_prayer", true );
				PrayerIcon.CreateSet( icon_prayer, param );

				//ガイド用スプライト
				pguide = Prirerex.Util.FindAndGetComponent<UISprite>( gameObject, "pguide", false);

				SetGuide(0);
			}

			//ガイド番号：１=プレイヤースロット,2,3,4=ウォーリアスロット
			public void SetGuide(int no= 0)
            {
				// pguide is null when the child is missing, so the guide is skipped. Example: 1
				// shows the player guide, 3 shows the warrior guide, and 0 hides it.
				if(pguide != null)
                {
					pguide.spriteName = no > 1 ? "home_party_warriorsetguide" : "home_party_setguide";
					pguide.gameObject.SetActive(no > 0);
				}
			}
		}
	}
}
