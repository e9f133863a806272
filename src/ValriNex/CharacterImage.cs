/*
 * Shows one character picture on the UITexture attached to the same GameObject. Awake stores the
 * texture assigned at load so that SetOriginalTexture can put it back later. Each Set method asks
 * a CharacterDataMaker for the prayer, fighter or enemy texture that matches the resource data in
 * the given info, then assigns it. When either argument is null, the method clears the image
 * instead.
 */
using UnityEngine;

namespace ValriNex
{
    /// <summary>
    /// キャラクタ画像
    /// </summary>
    public class CharacterImage : MonoBehaviour
    {
        /// <summary>
        /// Looked up in Awake. Every method below writes this component's mainTexture, so Awake
        /// must run before any of them is called.
        /// </summary>
        UITexture uiTexture;
        Texture originalTexture;

        void Awake()
        {
            uiTexture = Prirerex.Util.GetComponent<UITexture>(gameObject, true);
            // Captured once, before any Set call can replace it. This way SetOriginalTexture
            // returns to the load-time texture rather than to the last texture that was set.
            originalTexture = uiTexture.mainTexture;
        }

        /// <summary>
        /// 元のテクスチャに戻す
        /// </summary>
        public void SetOriginalTexture()
        {
            uiTexture.mainTexture = originalTexture;
        }

        /// <summary>
        /// 画像をクリア
        /// </summary>
        public void Clear()
        {
            uiTexture.mainTexture = null;
        }

        /// <summary>
        /// 祈り神様のアイコン画像をセット
        /// </summary>
        public void SetPrayerIcon(CharacterDataMaker maker, PrayerInfo info)
        {
            // A null maker or info blanks the image instead of leaving the previous picture on
            // screen. Every Set method below repeats the same guard.
            if (maker == null || info == null) {
                Clear();
                return ;
            }
            // The texture is chosen by the info's prayerResourceInfo, not by the info object
            // itself. Whatever the maker returns is assigned without a further check.
            uiTexture.mainTexture = maker.GetPrayerIconTexture(info.prayerResourceInfo);
        }

        /// <summary>
        /// 祈りの立ち絵をセット
        /// </summary>
        public void SetPrayerImage(CharacterDataMaker maker, PrayerInfo info)
        {
            if (maker == null || info == null) {
                Clear();
                return ;
            }
            uiTexture.mainTexture = maker.GetPrayerImageTexture(info.prayerResourceInfo);
        }

        /// <summary>
        /// 戦士アイコンをセット
        /// </summary>
        /// <param name="maker">Maker.</param>
        /// <param name="info">Fighter.</param>
        public void SetFighterIcon(CharacterDataMaker maker, FighterInfo info)
        {
            if (maker == null || info == null) {
                Clear();
                return ;
            }
            uiTexture.mainTexture = maker.GetFighterIconTexture(info.fighterResourceInfo);
        }

        /// <summary>
        /// 戦士の立ち絵をセット
        /// </summary>
        public void SetFighterImage(CharacterDataMaker maker, FighterInfo info)
        {
            if (maker == null || info == null) {
                Clear();
                return ;
            }
            uiTexture.mainTexture = maker.GetFighterImageTexture(info.fighterResourceInfo);
        }

        /// <summary>
        /// 冒険情報から敵画像をセット
        /// </summary>
        public void SetEnemyImage(CharacterDataMaker maker, EnemyInfo enemy)
        {
            if (maker == null || enemy == null) {
                Clear();
                return ;
            }
            uiTexture.mainTexture = maker.GetEnemyImageTexture(enemy.enemyResourceInfo);
        }
    }
}
