/*
 * Loads the prayer voice suffix CSV table and indexes it by PrayerVoiceType. Initialize must run
 * before ByPrayerVoiceType.
 */
using System.Collections.Generic;
using Prirerex;

namespace ValriNex
{
    public static class DefPrayerVoiceSuffix
    {
        private const string Path = "/Archive/Table/ActionPart/prayer_voice_suffix.csv";

        private static Dictionary<PrayerVoiceType, Row> masterMap;

        public static void Initialize(AssetHolder holder)
        {
            // マスタセット
            masterMap = new Dictionary<PrayerVoiceType, Row>();
            masterTable = DefCSVUtil.ToObject<Row>(holder.GetString(Path), Path);
            foreach (Row row in masterTable)
            {
                // A repeated type keeps the last row in the table.
                masterMap[row.prayerVoiceType] = row;
            }
        }

        public static List<Row> masterTable { get; private set; }

        public static Row ByPrayerVoiceType(PrayerVoiceType type)
        {
            // A type with no row logs a warning and returns null. Enum keys can't be null, so no
            // ArgumentNullException arises here.
            if (!masterMap.ContainsKey(type))
            {
                Prirerex.Log.Warning("祈り人声援情報を取得できない type:{0}", type);
                return null;
            }
            return masterMap[type];
        }

        public class Row
        {
            public PrayerVoiceType prayerVoiceType;
            public string voiceSuffix;
            public string comment;
        }
    }
}
