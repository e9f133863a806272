/*
 * Loads the magic CSV table and indexes it by magicID. Initialize must run before ByMagicID, since
 * the map is created there.
 */
using System.Collections.Generic;
using Prirerex;

namespace ValriNex
{
    public static class DefMagic
    {
        private const string Path = "/Archive/Table/ActionPart/magic.csv";

        private static Dictionary<string, Row> masterMap;

        public static void Initialize(AssetHolder holder)
        {
            // マスタセット
            masterMap = new Dictionary<string, Row>();
            masterTable = DefCSVUtil.ToObject<Row>(holder.GetString(Path), Path);
            foreach (Row row in masterTable)
            {
                // A repeated magicID keeps the last row in the table.
                masterMap[row.magicID] = row;
            }
        }

        public static List<Row> masterTable { get; private set; }

        public static Row ByMagicID(string magicid)
        {
            // A null ID makes the dictionary throw ArgumentNullException; an unknown ID logs a
            // warning and returns null.
            if (!masterMap.ContainsKey(magicid))
            {
                Prirerex.Log.Warning("魔法情報を取得できない beamid:{0}", magicid);
                return null;
            }
            return masterMap[magicid];
        }

        public class Row
        {
            public string magicID;
            public string prefabName;
        }
    }
}
