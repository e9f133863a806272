/*
 * Keeps the field's crash items in a dictionary keyed by serial. Add stores a new CrashItemInfo
 * built from the given item rather than the given object, so lookups by serial return that stored
 * instance. Lookups that miss log an error or a warning, depending on force, and return null.
 */
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using Prirerex;
using UnityEngine;
using ValriNex;

namespace ValriNex
{
    /// <summary>
	/// FieldCrashItems
    /// </summary>
    public class FieldCrashItems : IEnumerable<KeyValuePair<int, CrashItemInfo>>
    {
        /// <summary>
        /// key : serial, value : CrashItemInfo
        /// </summary>
        private Dictionary<int, CrashItemInfo> crashItemDictionary;
        
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public FieldCrashItems()
        {
            this.crashItemDictionary = new Dictionary<int, CrashItemInfo>();
            this.Clear();
        }
        
		IEnumerator<KeyValuePair<int, CrashItemInfo>> IEnumerable<KeyValuePair<int, CrashItemInfo>>.GetEnumerator()
		{
		    return this.crashItemDictionary.GetEnumerator();
		}
		
		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.crashItemDictionary.GetEnumerator();
		}

        /// <summary>
        /// 破壊オブジェクト全情報を削除
        /// </summary>
        public void Clear()
        {
            this.crashItemDictionary.Clear();
        }
        
        /// <summary>
        /// アイテムの配置数
        /// </summary>
        public int Count
        {
            get
            {
                return this.crashItemDictionary.Count;
            }
        }
        
        public void Add(CrashItemInfo item)
        {
            Log.Assert(!this.crashItemDictionary.ContainsKey(item.serial), "serial:{0} は登録済み", item.serial);
            // Callers that need the stored object should fetch it by serial, since it is a new
            // instance, not item itself.
            this.crashItemDictionary[item.serial] = new CrashItemInfo(item);
        }
        
        public void Remove(CrashItemInfo item)
        {
            Log.Assert(this.crashItemDictionary.ContainsKey(item.serial), "serial:{0} のウルは存在しない", item.serial);
            // Only the serial is used, so either the original item or the stored instance removes
            // the entry.
            this.crashItemDictionary.Remove(item.serial);
        }
        
        /// <summary>
        /// 破壊オブジェクト情報を取得
        /// </summary>
        public CrashItemInfo GetFromSerial (int serial, bool force = true)
        {
            CrashItemInfo info;
            if (this.crashItemDictionary.TryGetValue(serial, out info))
            {
                return info;
            }
            // force picks the log level for a miss: error when true, warning when false; both
            // return null.
            if (force)
            {
                Log.Error("serial:{0} に対応する破壊オブジェクトは無い", serial);
            }
            else
            {
                Log.Warning("serial:{0} に対応する破壊オブジェクトは無い", serial);
            }
            return null;
        }
        
        /// <summary>
        /// indexer で取得
        /// </summary>
		public CrashItemInfo this[int serial]
		{
			get
			{
				// The indexer looks up with force false, so a missing serial only logs a warning.
				return this.GetFromSerial(serial, false);
			}
		}

        /// <summary>
        /// 先頭の破壊オブジェクトを取得
        /// </summary>
        public CrashItemInfo first
        {
            get
            {
                if (this.crashItemDictionary.Count <= 0)
                {
                    Log.Error("要素が一つもない");
                    return null;
                }
                // Whichever entry the dictionary enumerates first; Dictionary does not document
                // that as insertion order. An empty collection logs an error and gives null.
                return this.crashItemDictionary.First().Value;
            }
        }
    }
}
