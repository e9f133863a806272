/*
 * Loads the marsh CSV table and indexes it by marshID. Initialize must run before ByMarshID.
 */
using System.Collections.Generic;
using Prirerex;

namespace ValriNex
{
    public static class DefMarsh
    {
        private const string Path = "/Archive/Table/ActionPart/marsh.csv";

        private static Dictionary<string, Row> masterMap;

        public static void Initialize(AssetHolder holder)
        {
            // マスタセット
            masterMap = new Dictionary<string, Row>();
            masterTable = DefCSVUtil.ToObject<Row>(holder.GetString(Path), Path);
            foreach (Row row in masterTable)
            {
                // A repeated marshID keeps the last row.
                masterMap[row.marshID] = row;
            }
        }

        public static List<Row> masterTable { get; private set; }

        public static Row ByMarshID(string stageid)
        {
            // Unlike the other tables, a miss returns null without logging a warning; a null ID
            // makes the dictionary throw ArgumentNullException.
            if (!masterMap.ContainsKey(stageid))
            {
                return null;
            }
            return masterMap[stageid];
        }

        public class Row
        {
            public string marshID;
            public int attack;
            public float interval;
        }
    }
}
