/*
 * Keeps debug options in PlayerPrefs. Each getter reads its key on every access and each setter
 * writes the key straight back, so values persist between runs and nothing is cached in memory.
 */
using UnityEngine;

namespace ValriNex
{
    public static class ActionDebugSetting
    {
        const string DebugKeyTypeName = "DebugKeyType";
        const string BossHPName = "BossHP";
        const string ShowFPSName = "ShowFPS";
        const string ShowSceneName = "ShowSceneName";

        public static DebugKeyType debugKeyType
        {
            get
            {
                // An unset key reads as 0, which is cast to the enum as is.
                return (DebugKeyType)PlayerPrefs.GetInt(DebugKeyTypeName, 0);
            }
            set
            {
                PlayerPrefs.SetInt(DebugKeyTypeName, (int)value);
            }
        }

        public static bool showFPS
        {
            get
            {
                // The value is stored as an int: any nonzero value reads as true, and a missing
                // key reads as false.
                return (PlayerPrefs.GetInt(ShowFPSName, 0) == 0) ? false : true;
            }
            set
            {
                PlayerPrefs.SetInt(ShowFPSName, value ? 1 : 0);
            }
        }

        public static bool showSceneName
        {
            get
            {
                return (PlayerPrefs.GetInt(ShowSceneName, 0) == 0) ? false : true;
            }
            set
            {
                PlayerPrefs.SetInt(ShowSceneName, value ? 1 : 0);
            }
        }

        public static int bossHP
        {
            get
            {
                // Defaults to 10000 when unset. Both the getter and the setter clamp to at least
                // 1, so a stored 0 or -5 reads as 1.
                int val = PlayerPrefs.GetInt(BossHPName, 10000);

                return Mathf.Max(1, val);
            }
            set
            {
                PlayerPrefs.SetInt(BossHPName, Mathf.Max(1, value));
            }
        }
    }
}
