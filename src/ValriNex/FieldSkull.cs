/*
 * Keeps the skulls placed on the stage in one list, in the order they were added. Add and Remove
 * check membership through Exists, which compares by reference identity. Enumeration, Count and
 * first all read that same list directly.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;

#endregion

namespace ValriNex
{
    /// <summary>
    ///     ステージ上に配置されているスカルを管理する
    /// </summary>
    public class FieldSkull : IEnumerable<SkullInfo>
    {
        /// <summary>
        /// The list is the only state; it is created once in the constructor, and Clear empties it
        /// in place rather than replacing it.
        /// </summary>
        private List<SkullInfo> skullInfoList;

        /// <summary>
        ///     コンストラクタ
        /// </summary>
        public FieldSkull()
        {
            skullInfoList = new List<SkullInfo>();

            Clear();
        }

        IEnumerator<SkullInfo> IEnumerable<SkullInfo>.GetEnumerator()
        {
            return skullInfoList.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return skullInfoList.GetEnumerator();
        }

        /// <summary>
        ///     クリア
        /// </summary>
        public void Clear()
        {
            skullInfoList.Clear();
        }

        /// <summary>
        ///     スカルの数を取得
        /// </summary>
        public int Count
        {
            get { return skullInfoList.Count; }
        }

        /// <summary>
        ///     スカルを追加
        /// </summary>
        public void Add(SkullInfo item)
        {
            // The duplicate check goes through Exists, so a different instance with equal contents
            // is still treated as new.
            Prirerex.Log.Assert(!Exists(item), "登録済み");
            skullInfoList.Add(item);
        }

        /// <summary>
        ///     スカルを削除
        /// </summary>
        public void Remove(SkullInfo item)
        {
            bool test = true;
            // Removal is asserted against reference identity via Exists, while List.Remove itself
            // matches with Equals.
            Prirerex.Log.Assert(Exists(item) == test, "のスカルは存在しない");
            skullInfoList.Remove(item);
        }

        /// <summary>
        ///     存在する？
        /// </summary>
        public bool Exists(SkullInfo box)
        {
            // Casting both sides to object forces a reference comparison even if SkullInfo defines
            // its own ==. Find returns the matching element, so any non-null result means the same
            // instance is already in the list.
            return (skullInfoList.Find(_box => (object) _box == (object) box) != null) ? true : false;
        }

        /// <summary>
        ///     一番初めの要素を返す
        /// </summary>
        public SkullInfo first
        {
            get
            {
                if (skullInfoList.Count <= 0)
                {
                    Prirerex.Log.Error("要素が一つもない");
                }

                return skullInfoList[0];
            }
        }
    }
}
