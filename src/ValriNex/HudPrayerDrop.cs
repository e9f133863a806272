/*
 * Row of numbered Drop icons that animate in for dropped prayers, matched to prayers by index.
 */
using UnityEngine;

using Prirerex;
 
namespace ValriNex
{
    public class HudPrayerDrop : MonoBehaviour
    {
        HudPrayerDropIcon[] prayerDropIcons;

        //----------------------------------------------------------------------
        // public

        void Awake()
        {
            prayerDropIcons = Util.FindComponentsNumbering<HudPrayerDropIcon>(this.gameObject, "Drop{0}");
        }

        public void Clear()
        {
            foreach (var icon in prayerDropIcons)
            {
                icon.Clear();
            }
        }

        public void SetPrayerInfo(PrayerInfo[] prayers)
        {
            // Prayers beyond the icon count are ignored. Icons already started since their last
            // Clear keep their current prayer, so repeated calls with a growing array animate only
            // the new entries.
            for (int i = 0; i < prayers.Length && i < prayerDropIcons.Length; i++ )
            {
                prayerDropIcons[i].StartAnimation(prayers[i]);
            }
        }
    }
}
