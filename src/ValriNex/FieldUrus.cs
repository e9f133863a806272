/*
 * Tracks the uru objects on the field in a list, together with a per-MatterType count dictionary
 * that is reset whenever the list is cleared. Membership is judged with List.Contains, which uses
 * the type's Equals rather than the reference comparison FieldSkull uses.
 */
#region

using System.Collections;
using System.Collections.Generic;

#endregion

namespace ValriNex
{
    /// <summary>
    ///     フィールドに存在するうる管理
    ///     ※プレイヤー所持分は除外
    /// </summary>
    public class FieldUrus : IEnumerable<UruInfo>
    {
        private List<UruInfo> uruList;

        /// <summary>
        ///     コンストラクタ
        /// </summary>
        public FieldUrus()
        {
            uruList = new List<UruInfo>();

            // The dictionary must exist before Clear runs below, because Clear calls
            // needSecialUruCount.Clear and would otherwise dereference null.
            needSecialUruCount = new Dictionary<MatterType, int>();
            ActionUtil.MatterDictionaryInitialize(needSecialUruCount);

            Clear();
        }

        IEnumerator<UruInfo> IEnumerable<UruInfo>.GetEnumerator()
        {
            return uruList.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return uruList.GetEnumerator();
        }

        /// <summary>
        ///     クリア
        /// </summary>
        public void Clear()
        {
            uruList.Clear();

            // The dictionary is emptied and re-initialized in place, so code holding a reference
            // to it sees the reset instead of keeping a stale copy.
            needSecialUruCount.Clear();
            ActionUtil.MatterDictionaryInitialize(needSecialUruCount);
        }

        /// <summary>
        ///     うるの数を取得
        /// </summary>
        public int Count
        {
            get { return uruList.Count; }
        }

        /// <summary>
        ///     ウルを追加
        /// </summary>
        public void Add(UruInfo uru)
        {
            // The assert message includes the serial, which identifies which uru was added twice.
            Prirerex.Log.Assert(!uruList.Contains(uru), "serial:{0} は登録済み", uru.serial);
            uruList.Add(uru);
        }

        /// <summary>
        ///     ウルを削除
        /// </summary>
        public void Remove(UruInfo uru)
        {
            Prirerex.Log.Assert(uruList.Contains(uru), "serial:{0} のウルは存在しない", uru.serial);
            uruList.Remove(uru);
        }

        /// <summary>
        ///     存在する？
        /// </summary>
        public bool Contains(UruInfo uru)
        {
            return uruList.Contains(uru);
        }

        /// <summary>
        /// The setter is private, but the same Dictionary instance is handed out, so callers can
        /// change its entries directly.
        /// </summary>
        public Dictionary<MatterType, int> needSecialUruCount { get; private set; }
    }
}
