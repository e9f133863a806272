/*
 * Loads the prayer CSV table and indexes it by prayerID. Initialize must run before ByPrayerID,
 * which logs a warning and returns null for an unknown ID.
 */
using System.Collections.Generic;
using Prirerex;

namespace ValriNex
{
    public static class DefPrayer
    {
        private const string Path = "/Archive/Table/ActionPart/prayer.csv";

        private static Dictionary<string, Row> masterMap;

        public static void Initialize(AssetHolder holder)
        {
            // マスタセット
            masterMap = new Dictionary<string, Row>();
            masterTable = DefCSVUtil.ToObject<Row>(holder.GetString(Path), Path);
            foreach (Row row in masterTable)
            {
                // A repeated prayerID keeps the last row in the table; calling Initialize again
                // replaces both the list and the map.
                masterMap[row.prayerID] = row;
            }
        }

        public static List<Row> masterTable { get; private set; }

        public static Row ByPrayerID(string prayerid)
        {
            // A null ID makes the dictionary throw ArgumentNullException instead of returning
            // null.
            if (!masterMap.ContainsKey(prayerid))
            {
                Prirerex.Log.Warning("祈り人情報を取得できない enemyid:{0}", prayerid);
                return null;
            }
            return masterMap[prayerid];
        }

        public class Row
        {
            public string prayerID;
            public string name;
            public string prayerResourceID;
            public MatterType matterType;
            public RaceType raceType;
            public PrayerRarity rarity;
            public int level;
            public int tirednessLevel;
            public int groupGene1;
            public int groupGene2;
            public int mutation1;
            public int mutation2;
            public int slot1;
            public int slot2;
            public string lifeSeed;
            public int lifeSeedMax;
            public string skillID;
            public int evolutionLevel;
            public bool hasVoice;
        }
    }
}
