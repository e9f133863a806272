/*
 * Loads the fighter voice CSV table and answers queries on it. Initialize keeps the row list and
 * builds a map keyed by set ID and voice ID, so it must run before any lookup. Set-level queries
 * scan the list, while the single-voice lookup uses the map.
 */
using System.Linq;
using System.Collections.Generic;
using Prirerex;

namespace ValriNex
{
    public static class DefFighterVoiceSet
    {
        private const string Path = "/Archive/Table/ActionPart/fighter_voice_set.csv";

        private static Dictionary<string, Row> masterMap;

        public static void Initialize(AssetHolder holder)
        {
            // マスタセット
            masterMap = new Dictionary<string, Row>();
            masterTable = DefCSVUtil.ToObject<Row>(holder.GetString(Path), Path);
            foreach (Row row in masterTable)
            {
                // The key joins both IDs with '#', so set "A" and voice "01" give "A#01". A
                // repeated pair keeps the last row.
                masterMap[row.fighterVoiceSetID + "#" + row.fighterVoiceID] = row;
            }
        }

        public static List<Row> masterTable { get; private set; }

        public static string[] AllFighterVoiceSetID()
        {
            // Distinct keeps each set ID once, in order of first appearance.
            var query =
                (from _row in masterTable select _row.fighterVoiceSetID).Distinct();
            return query.ToArray();
        }

        public static Row[] ByFighterVoiceSetID(string fighter_voice_set_id)
        {
            var query =
                from _row in masterTable
                where _row.fighterVoiceSetID == fighter_voice_set_id
                select _row;

            // An unknown set ID gives an empty array, not null.
            return query.ToArray();
        }

        public static Row ByFighterVoiceID(string fighter_voice_set_id, string fighter_voice_id)
        {
            Row row;
            if (masterMap.TryGetValue(fighter_voice_set_id + "#" + fighter_voice_id, out row))
            {
                return row;
            }
            Prirerex.Log.Warning("サウンド取得失敗 fighter_voice_set_id:{0} fighter_voice_id:{1}", fighter_voice_set_id, fighter_voice_id);
            return null;
        }

        public class Row
        {
            public string fighterVoiceSetID;
            public string fighterVoiceID;
            public string fileName;
        }
    }
}
