/*
 * Stores the viewer's last selection as JSON under a single PlayerPrefs key. Each Save overwrites
 * the previous one, and Load returns null when the key holds nothing.
 */
using Prirerex;
using UnityEngine;
using ValriNex;

namespace Test.CV
{
    /// <summary>
    /// 複数の選択状態を現す構造体
    /// 前回見ていた状態を再現するための情報
    /// </summary>
    public class PlayerPrefsData
    {
        const string PlayerPrefsKey = "ActionStatePlayerPrefs";

        public SelectType selectType;

        public string figureID = string.Empty;

        public StageItemType stageItemType;

        /// <summary>
        /// Holds the stage item ID that is restored into reserveStageItemID.
        /// </summary>
        public string bulletID = string.Empty;

        public PlayerPrefsData()
        {
        }

        public void Save()
        {
            PlayerPrefs.SetString(PlayerPrefsKey, JsonUtil.ToJson(this, true, true));
        }

        public static PlayerPrefsData Load()
        {
            var value = PlayerPrefs.GetString(PlayerPrefsKey);

            if (string.IsNullOrEmpty(value))
            {
                return null;
            }

            return JsonUtil.ToObject<PlayerPrefsData>(value, false);
        }
    }
}
