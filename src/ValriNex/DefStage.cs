/*
 * Loads the stage CSV table and indexes it by stageID. Initialize must run before ByStageID, which
 * logs a warning and returns null for an unknown ID.
 */
using System.Collections.Generic;
using Prirerex;

namespace ValriNex
{
    public static class DefStage
    {
        private const string Path = "/Archive/Table/ActionPart/stage.csv";

        private static Dictionary<string, Row> masterMap;

        public static void Initialize(AssetHolder holder)
        {
            // マスタセット
            masterMap = new Dictionary<string, Row>();
            masterTable = DefCSVUtil.ToObject<Row>(holder.GetString(Path), Path);
            foreach (Row row in masterTable)
            {
                // A repeated stageID keeps the last row; calling Initialize again replaces both
                // the list and the map.
                masterMap[row.stageID] = row;
            }
        }

        public static List<Row> masterTable { get; private set; }

        public static Row ByStageID(string stageid)
        {
            // A null ID makes the dictionary throw ArgumentNullException instead of returning
            // null.
            if (!masterMap.ContainsKey(stageid))
            {
                Prirerex.Log.Warning("ステージ情報を取得できない stageid:{0}", stageid);
                return null;
            }
            return masterMap[stageid];
        }

        public class Row
        {
            public string stageID;
            public string name;
            public string sceneName;
            public int limitTime;
            public string bgmIDIntro;
            public string bgmID;
            public MatterType defaultMatterType;
            public QuestType questType;
            public RaceType raceType;
            public string enemySpawnTableID;
            public string bossID1;
            public string bossID2;
            public string bossID3;
            public int remainTime1;
            public int remainTime2;
            public bool isTutorial;
            public int deathWindRemainTime;
            public int deathWindDamagePerSecond;
            public string marshID;
            public bool isYubaInput;
        }
    }
}
