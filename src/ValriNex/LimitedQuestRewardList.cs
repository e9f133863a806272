/*
 * Holds an ordered list of limited-event reward entries and splits it with one window,
 * [startIndex, startIndex + itemGetCount), into obtained, this-time and not-yet-obtained parts.
 * For example, 5 entries with SetRange(1, 2) give obtained {0}, reward {1, 2} and not obtained {3,
 * 4}. The GetRange-based getters throw when the window passes the list end, while
 * GetRewardPresentInfoList and prayerItemGetCount stop at the end.
 */
#region

using System.Collections.Generic;

#endregion

namespace ValriNex
{
    /// <summary>
    ///     期間限定イベントで獲得できるものリスト
    /// </summary>
    public class LimitedQuestRewardList
    {
        // 獲得できるもののイベントアイテム個数を一緒に記述
        public class Data
        {
            /// <summary>
            /// Add sets this from a new QuestPresentInfo built from the caller's info.
            /// </summary>
            public QuestPresentInfo info;
            public int eventItemNum;
        }

        /// <summary>
        ///     コンストラクタ
        /// </summary>
        public LimitedQuestRewardList()
        {
            allDataList = new List<Data>();
        }

        /// <summary>
        ///     コピーコンストラクタ
        /// </summary>
        public LimitedQuestRewardList(LimitedQuestRewardList src)
            : this()
        {
            // Entries go back through Add, so each info is rebuilt again rather than shared with
            // src.
            startIndex = src.startIndex;
            itemGetCount = src.itemGetCount;

            foreach (Data data in src.allDataList)
            {
                Add(data.info, data.eventItemNum);
            }
        }

        /// <summary>
        ///     クリア
        /// </summary>
        public void Clear()
        {
            // Only the entries are removed; startIndex and itemGetCount keep their values.
            allDataList.Clear();
        }

        /// <summary>
        ///     獲得できるもの範囲をセット
        /// </summary>
        public void SetRange(int start_index, int item_get_count)
        {
            // A count of zero or less resets both values, so the start argument is ignored; for
            // example, SetRange(3, 0) gives start 0 and count 0.
            if (item_get_count <= 0)
            {
                // 何も獲得できないならstartIndexは0で0個
                startIndex = 0;
                itemGetCount = 0;
                return;
            }

            // A negative start is logged and clamped to 0. The start is not compared with the list
            // length here.
            if (start_index < 0)
            {
                Prirerex.Log.Warning("start_index:{0}", start_index);
                start_index = 0;
            }

            startIndex = start_index;
            itemGetCount = item_get_count;
        }

        /// <summary>
        ///     追加
        /// </summary>
        public void Add(QuestPresentInfo info, int event_item_num)
        {
            Data new_data = new Data();

            // The entry stores a new QuestPresentInfo built from info rather than the caller's
            // object.
            new_data.info = new QuestPresentInfo(info);
            new_data.eventItemNum = event_item_num;

            allDataList.Add(new_data);
        }

        /// <summary>
        ///     全アイテムデータ取得
        /// </summary>
        public List<LimitedQuestRewardList.Data> allDataList { get; private set; }


        /// <summary>
        ///     すでに獲得したもの
        /// </summary>
        public List<LimitedQuestRewardList.Data> GetObtainedDataList()
        {
            // Entries before startIndex, e.g. startIndex 2 gives entries 0 to 1; throws if
            // the list has fewer than startIndex entries.
            return allDataList.GetRange(0, startIndex);
        }

        /// <summary>
        ///     今回獲得するもの
        /// </summary>
        public List<LimitedQuestRewardList.Data> GetRewardDataList()
        {
            // GetRange throws ArgumentException when startIndex + itemGetCount exceeds Count. The
            // returned list is new, but its Data entries are shared.
            return allDataList.GetRange(startIndex, itemGetCount);
        }

        /// <summary>
        ///     今回獲得するものをPresenInfoで取得
        /// </summary>
        public List<QuestPresentInfo> GetRewardPresentInfoList()
        {
            List<QuestPresentInfo> infolist = new List<QuestPresentInfo>();
            // This walks the same window as GetRewardDataList but stops at the list end; for
            // example, 3 entries with start 2 and count 4 yield one item.
            for (int index = startIndex; index < startIndex + itemGetCount; index++)
            {
                if (index >= allDataList.Count)
                {
                    break;
                }
                infolist.Add(allDataList[index].info);
            }
            return infolist;
        }

        /// <summary>
        ///     まだ獲得できないもの
        /// </summary>
        public List<LimitedQuestRewardList.Data> GetNotObtainedDataList()
        {
            // For example, 5 entries with start 1 and count 2 give GetRange(3, 2). If the window
            // ends past Count, the negative count throws ArgumentOutOfRangeException.
            return allDataList.GetRange(startIndex + itemGetCount, allDataList.Count - (startIndex + itemGetCount));
        }

        /// <summary>
        ///     獲得開始インデックス
        /// </summary>
        public int startIndex { get; private set; }

        /// <summary>
        ///     今回獲得できる個数
        /// </summary>
        public int itemGetCount { get; private set; }

        /// <summary>
        ///     あみだくじ用
        ///     祈祷書獲得個数
        /// </summary>
        public int prayerItemGetCount
        {
            get
            {
                int count = 0;
                // Clipped the same way as GetRewardPresentInfoList, this counts only entries in
                // the window whose info has a prayerInfo.
                for (int index = startIndex; index < startIndex + itemGetCount; index++)
                {
                    if (index >= allDataList.Count)
                    {
                        break;
                    }
                    if (allDataList[index].info.prayerInfo != null)
                    {
                        count++;
                    }
                }
                return count;
            }
        }
    }
}
