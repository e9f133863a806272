/*
 * Loads the skull CSV table and indexes it by skullID. Initialize must run before BySkullID.
 */
using System.Collections.Generic;
using Prirerex;

namespace ValriNex
{
    public static class DefSkull
    {
        private const string Path = "/Archive/Table/ActionPart/skull.csv";

        private static Dictionary<string, Row> masterMap;

        public static void Initialize(AssetHolder holder)
        {
            // マスタセット
            masterMap = new Dictionary<string, Row>();
            masterTable = DefCSVUtil.ToObject<Row>(holder.GetString(Path), Path);
            foreach (Row row in masterTable)
            {
                // A repeated skullID keeps the last row.
                masterMap[row.skullID] = row;
            }
        }

        public static List<Row> masterTable { get; private set; }

        public static Row BySkullID(string treasure_box_id)
        {
            // The treasure_box_id argument is matched against skullID. A null value makes the
            // dictionary throw ArgumentNullException, and an unknown one logs a warning and
            // returns null.
            if (!masterMap.ContainsKey(treasure_box_id))
            {
                Prirerex.Log.Warning("スカル情報を取得できない treasure_box_id:{0}", treasure_box_id);
                return null;
            }
            return masterMap[treasure_box_id];
        }

        public class Row
        {
            public string skullID;
            public string name;
            public string prefabName;
        }
    }
}
