/*
 * Keeps the field's enemies in a dictionary keyed by serial and stores the given objects
 * themselves. Add and Remove check with Log.Assert that the serial is absent or present, and
 * Exists goes by serial only, so another object with the same serial counts as present.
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
	/// FieldEnemies
    /// </summary>
    public class FieldEnemies : IEnumerable<KeyValuePair<int, EnemyInfo>>
    {
        private Dictionary<int, EnemyInfo> enemyDictionary;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public FieldEnemies()
        {
            this.enemyDictionary = new Dictionary<int, EnemyInfo>();
            this.Clear();
        }
        
		IEnumerator<KeyValuePair<int, EnemyInfo>> IEnumerable<KeyValuePair<int, EnemyInfo>>.GetEnumerator()
		{
		    return this.enemyDictionary.GetEnumerator();
		}
		
		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.enemyDictionary.GetEnumerator();
		}

        /// <summary>
        /// 敵全情報を削除
        /// </summary>
        public void Clear()
        {
            this.enemyDictionary.Clear();
        }

        /// <summary>
        /// 要素数
        /// </summary>
        public int Count
        {
            get
            {
                return this.enemyDictionary.Count;
            }
        }
        
        /// <summary>
        /// 敵を追加
        /// </summary>
        public void Add(EnemyInfo enemy)
        {
            Log.Assert(!this.enemyDictionary.ContainsKey(enemy.serial), "serial:{0} は登録済み", enemy.serial);
            // Assigning through the indexer replaces an entry with the same serial instead of
            // throwing, as Dictionary.Add would.
            this.enemyDictionary[enemy.serial] = enemy;
        }

        /// <summary>
        /// 敵を消す
        /// </summary>
        public void Remove(EnemyInfo enemy)
        {
            Log.Assert(this.enemyDictionary.ContainsKey(enemy.serial), "serial:{0} の敵は存在しない", enemy.serial);
            // Dictionary.Remove on a missing serial just returns false, so nothing else changes.
            this.enemyDictionary.Remove(enemy.serial);
        }

        /// <summary>
        /// 存在を調べる
        /// </summary>
		public bool Exists(EnemyInfo enemy)
        {
            return this.enemyDictionary.ContainsKey(enemy.serial);
        }


        /// <summary>
        /// 先頭の敵を取得
        /// </summary>
        public EnemyInfo first
        {
            get
            {
                if (this.Count <= 0)
                {
                    return null;
                }
                // Whichever entry the dictionary enumerates first, which is not documented as
                // insertion order; an empty collection returns null without logging.
                return this.enemyDictionary.First().Value;
            }
        }
    }
}
