/*
 * Loads the item CSV table. Initialize must run before ByItemID, which scans the whole list on
 * each call.
 */
using System.Collections.Generic;
using Prirerex;

namespace ValriNex
{
    /// <summary>
    /// 掘り出しものの見た目定義
    /// </summary>
    public static class DefItem
    {
        private const string Path = "/Archive/Table/ActionPart/item.csv";

        public static void Initialize(AssetHolder holder)
        {
            // マスタセット
            masterTable = DefCSVUtil.ToObject<Row>(holder.GetString(Path), Path);
        }

        public static List<Row> masterTable { get; private set; }

        public static Row ByItemID(int itemtype, int itemid)
        {
            // Both itemType and itemID must match. With duplicate pairs the first row in the table
            // wins, and a miss logs a warning and returns null.
            var row = masterTable.Find((_row) => _row.itemID == itemid && _row.itemType == itemtype);
            if (row == null)
            {
                Prirerex.Log.Warning("Item情報を取得できない itemtype:{0} itemid:{1}", itemtype, itemid);
                return null;
            }
            return row;
        }

        public class Row
        {
            public int itemType;
            public int itemID;
            public string iconResourcePath;
            public string name;
        }
    }
}
