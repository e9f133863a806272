/*
 * Loads the skill CSV table and indexes it by skillID. Initialize must run before BySkillID, which
 * logs a warning and returns null for an unknown ID.
 */
using System.Collections.Generic;
using Prirerex;

namespace ValriNex
{
    public static class DefSkill
    {
        private const string Path = "/Archive/Table/ActionPart/skill.csv";

        private static Dictionary<string, Row> masterMap;

        public static void Initialize(AssetHolder holder)
        {
            // マスタセット
            masterMap = new Dictionary<string, Row>();
            masterTable = DefCSVUtil.ToObject<Row>(holder.GetString(Path), Path);
            foreach (Row row in masterTable)
            {
                // A repeated skillID keeps the last row; calling Initialize again replaces both
                // the list and the map.
                masterMap[row.skillID] = row;
            }
        }

        public static List<Row> masterTable { get; private set; }

        public static Row BySkillID(string skillid)
        {
            // A null ID makes the dictionary throw ArgumentNullException instead of returning
            // null.
            if (!masterMap.ContainsKey(skillid))
            {
                Prirerex.Log.Warning("祈り人スキルパラメータを取得できない skillid:{0}", skillid);
                return null;
            }
            return masterMap[skillid];
        }

        public class Row
        {
            public string skillID;
            public string name;
            public string description;
            public bool twice;
            public bool allFighter;
            public int prayerAttack;
            public int prayerDefense;

            public int skillLevel;
            public int attack;
            public int defense;
            public int run;
            public int jump;
            public int crash;
            public int swim;
            public int climb;
            public int critical;

            public MatterType uruType;
            public int uruNum;
            public int revivalHP;

            public int cureSeconds;
            public int cureHP;
        }
    }
}
