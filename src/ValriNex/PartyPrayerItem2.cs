/*
 * Draws one prayer icon: portrait, level label, optional tiredness icon and gray cover, and
 * rarity, nation, frame and background sprites. The sprite names come from string tables. ArrayAt
 * reads the tables and returns an empty string, with a warning, for an index outside them.
 * UpdatePrayer needs Awake to have found the children first. itemVisible goes through a
 * FadeSetActive on this object.
 */
using UnityEngine;

namespace ValriNex
{
	/// <summary>
	/// 祈りのアイテム
	/// </summary>
    public class PartyPrayerItem2 : MonoBehaviour
    {
        GameObject graySprite;
        TirednessIcon tirednessIcon;
        CharacterImage iconTexture;        
        UILabel labelLevel;
        UISprite nationSprite;
        UISprite raritySprite;
        UISprite frameSprite;
        UISprite frameBGSprite;
        UISprite prayerBGSprite;

        /// <summary>
        /// UISprite.spriteNameを入れる文字列のテーブル
        /// </summary>
        string[][] raritySpriteNameTable = new string[][] {
            /*0*/ new string[]{ string.Empty, "char_icon_rarity_c1", "char_icon_rarity_r1", "char_icon_rarity_sr1",  "char_icon_rarity_ssr1", "char_icon_rarity_ur1"},
            /*1*/ new string[]{ string.Empty, "char_icon_rarity_c2", "char_icon_rarity_r2", "char_icon_rarity_sr2",  "char_icon_rarity_ssr2", "char_icon_rarity_ur2"},
            /*2*/ new string[]{ string.Empty, "char_icon_rarity_c3", "char_icon_rarity_r3", "char_icon_rarity_sr3",  "char_icon_rarity_ssr3", "char_icon_rarity_ur3"},
        };

        /// <summary>
        /// UISprite.spriteNameを入れる文字列のテーブル
        /// </summary>
        string[] frameSpriteNameTable = new string[] {
            /*0*/ "char_icon_prayerframe1", "char_icon_prayerframe2", "char_icon_prayerframe3",
        };

        /// <summary>
        /// UISprite.spriteNameを入れる文字列のテーブル
        /// </summary>
        string[] frameBGSpriteNameTable = new string[] {
            /*0*/ "char_icon_lvbase1", "char_icon_lvbase2", "char_icon_lvbase3",
        };

        /// <summary>
        /// UISprite.spriteNameを入れる文字列のテーブル
        /// </summary>
        string[] prayerBGSpriteNameTable = new string[] {
            /*0*/ string.Empty, "char_icon_prayerbg1", "char_icon_prayerbg2", "char_icon_prayerbg3", "char_icon_prayerbg4",
        };

        /// <summary>
        /// UISprite.spriteNameを入れる文字列のテーブル
        /// </summary>
        string[][] nationSpriteNameTable = new string[][] {
            /*0*/ new string[]{ string.Empty, "char_icon_nation1_1", "char_icon_nation2_1", "char_icon_nation3_1", "char_icon_nation4_1", "char_icon_nation5_1", "char_icon_nation6_1"},
            /*1*/ new string[]{ string.Empty, "char_icon_nation1_2", "char_icon_nation2_2", "char_icon_nation3_2", "char_icon_nation4_2", "char_icon_nation5_2", "char_icon_nation6_2"},
            /*2*/ new string[]{ string.Empty, "char_icon_nation1_3", "char_icon_nation2_3", "char_icon_nation3_3", "char_icon_nation4_3", "char_icon_nation5_3", "char_icon_nation6_3"},
        };
        
        public PartyPrayerItem2()
        {
        }

        void Awake()
        {
            iconTexture = Prirerex.Util.FindAndGetComponent<CharacterImage>(gameObject, "Icon", true);
            // The gray cover and tiredness icon are optional; the false flag lets the lookup
            // return null, and UpdatePrayer checks both before use.
            graySprite = Prirerex.Util.Find(gameObject, "GraySprite", false);
            tirednessIcon = Prirerex.Util.FindAndGetComponent<TirednessIcon>(gameObject, "TirednessIcon", false);
            if (tirednessIcon != null)
            {
                tirednessIcon.gameObject.SetActive(true);
            }
            
            labelLevel = Prirerex.Util.FindAndGetComponent<UILabel>(gameObject, "label_level", true);
            nationSprite = Prirerex.Util.FindAndGetComponent<UISprite>(gameObject, "nation", true);
            prayerBGSprite = Prirerex.Util.FindAndGetComponent<UISprite>(gameObject, "prayerbg", true);
            raritySprite = Prirerex.Util.FindAndGetComponent<UISprite>(gameObject, "rarity", true);
            frameSprite = Prirerex.Util.FindAndGetComponent<UISprite>(gameObject, "frame", true);
            frameBGSprite = Prirerex.Util.FindAndGetComponent<UISprite>(gameObject, "frame_bg", true);
        }

        /// <summary>
        /// アイテムの表示を切り替える
        /// </summary>
        public bool itemVisible
        {
            get { return Prirerex.FadeSetActive.Get(gameObject).isActive; }
            set { Prirerex.FadeSetActive.Get(gameObject).SetActive(value); }
        }

        /// <summary>
        /// 祈り情報を反映して更新する
        /// </summary>
        public void UpdatePrayer(CharacterDataMaker iconmaker, PrayerInfo info)
        {
            Prirerex.Log.Assert(iconmaker != null && info != null);

            if (graySprite != null)
            {
                // The gray cover shows only when the prayer is at maximum tiredness.
                graySprite.SetActive(info.tirednessMax);
            }
            if (tirednessIcon != null)
            {
                tirednessIcon.SetTirednessLevel(info.tirednessLevel);
            }
            iconTexture.SetPrayerIcon(iconmaker, info);
            labelLevel.text = string.Format("{0}", info.level);
            // An evolutionLevel outside 0 to 2 gives empty sprite names for all four
            // evolution-based sprites.
            frameBGSprite.spriteName = ArrayAt(frameBGSpriteNameTable, info.evolutionLevel);
            raritySprite.spriteName = ArrayAt(raritySpriteNameTable, info.evolutionLevel, (int)info.rarity);
            nationSprite.spriteName = ArrayAt(nationSpriteNameTable, info.evolutionLevel, (int)info.raceType);
            frameSprite.spriteName = ArrayAt(frameSpriteNameTable, info.evolutionLevel);
            prayerBGSprite.spriteName = ArrayAt(prayerBGSpriteNameTable, (int)info.matterType);
        }

        string ArrayAt(string[] array, int index1)
        {
            if (index1 < 0 || index1 >= array.Length)
            {
                Prirerex.Log.Warning("アクセスエラー index:{0} length:{1}", index1, array.Length);
                return string.Empty;
            }

            return array[index1];
        }

        string ArrayAt(string[][] array, int index1, int index2)
        {
            if (index1 < 0 || index1 >= array.Length)
            {
                Prirerex.Log.Warning("アクセスエラー index:{0} length:{1}", index1, array.Length);
                return string.Empty;
            }

            // Both indexes are bounds-checked, so an out-of-range row or column gives an empty
            // name instead of an exception.
            return ArrayAt(array[index1], index2);
        }
    }
}
