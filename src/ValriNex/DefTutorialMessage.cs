/*
 * Loads the tutorial message CSV table and indexes it by tutorialMessageID. Initialize must run
 * before ByTutorialID.
 */
using System.Collections.Generic;
using Prirerex;

namespace ValriNex
{
    public static class DefTutorialMessage
    {
        private const string Path = "/Archive/Table/ActionPart/tutorial_message.csv";

        private static Dictionary<string, Row> masterMap;

        public static void Initialize(AssetHolder holder)
        {
            // マスタセット
            masterMap = new Dictionary<string, Row>();
            masterTable = DefCSVUtil.ToObject<Row>(holder.GetString(Path), Path);
            foreach (Row row in masterTable)
            {
                // A repeated tutorialMessageID keeps the last row.
                masterMap[row.tutorialMessageID] = row;
            }
        }

        public static List<Row> masterTable { get; private set; }

        public static Row ByTutorialID(string tutorialid)
        {
            // An unknown ID logs a warning and returns null; a null ID makes the dictionary throw
            // ArgumentNullException.
            if (!masterMap.ContainsKey(tutorialid))
            {
                Prirerex.Log.Warning("不正なID tutorialid:{0}", tutorialid);
                return null;
            }
            return masterMap[tutorialid];
        }

        public class Row
        {
            public string tutorialMessageID;
            public string name;
            public string script;
        }
    }
}
