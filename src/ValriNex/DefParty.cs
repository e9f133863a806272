/*
 * Loads the party CSV table and indexes it by partyID. Initialize must run before ByPartyID, which
 * logs a warning and returns null for an unknown ID.
 */
using System.Collections.Generic;
using Prirerex;

namespace ValriNex
{
    public static class DefParty
    {
        private const string Path = "/Archive/Table/ActionPart/party.csv";

        private static Dictionary<string, Row> masterMap;

        public static void Initialize(AssetHolder holder)
        {
            // マスタセット
            masterMap = new Dictionary<string, Row>();
            masterTable = DefCSVUtil.ToObject<Row>(holder.GetString(Path), Path);
            foreach (Row row in masterTable)
            {
                // A repeated partyID keeps the last row.
                masterMap[row.partyID] = row;
            }
        }

        public static List<Row> masterTable { get; private set; }

        public static Row ByPartyID(string playerid)
        {
            // A null ID makes the dictionary throw ArgumentNullException instead of returning
            // null.
            if (!masterMap.ContainsKey(playerid))
            {
                Prirerex.Log.Warning("Party情報を取得できない figure_id:{0}", playerid);
                return null;
            }
            return masterMap[playerid];
        }

        public class Row
        {
            public string partyID;
            public string partyName;
            public string fighterID1;
            public string fighterID2;
            public string fighterID3;
        }
    }
}
