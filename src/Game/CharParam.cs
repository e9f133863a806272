/*
 * Holds static sprite names and label tables for characters; Talent and Attr are read by position,
 * and Attr's entry at index 0 is an empty string.
 */
using UnityEngine;

namespace Game
{
    /*******************************************************
     * リソースへのパスを保持。
     * リソースは、スプレッドシートにより管理、随時更新。
     *******************************************************/
    public static class CharParam
    {
        public static string WarriorSprite = "city_hud_party_warrior";//武将
        public static string PrayerSprite = "city_hud_party_prayer";//姫
        public static string[] Talent = { "剣の者", "槍の者", "弓の者", "鎚の者", "妖の者", "毒の者", "○の者", };
        public static string[] Attr = { string.Empty, "勇", "業", "天", "知", };
    }
}
