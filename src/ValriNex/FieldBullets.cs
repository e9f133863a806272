/*
 * Keeps the bullets on the field in a list in insertion order, with add, remove, count and
 * enumeration. Add and Remove check through Log.Assert that the bullet is absent or present, and
 * each check is a linear scan by equality.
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
    /// FieldBullets
    /// </summary>
    public class FieldBullets : IEnumerable<BulletInfo>
    {
        private List<BulletInfo> bulletList;
        
        public FieldBullets()
        {
            this.bulletList = new List<BulletInfo>();
            this.Clear();
        }

        IEnumerator<BulletInfo> IEnumerable<BulletInfo>.GetEnumerator()
        {
            // Enumerates the live list, so adding or removing bullets during a foreach makes the
            // enumerator throw.
            return this.bulletList.GetEnumerator();
        }
        
        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.bulletList.GetEnumerator();
        }

        /// <summary>
        /// 弾丸全情報を削除
        /// </summary>
        public void Clear()
        {
            this.bulletList.Clear();
        }
        
        /// <summary>
        /// 要素数
        /// </summary>
        public int Count
        {
            get
            {
                return this.bulletList.Count;
            }
        }
        
        public void Add(BulletInfo bullet)
        {
            Log.Assert(!this.bulletList.Contains(bullet), "すでに登録済み");
            this.bulletList.Add(bullet);
        }

        public void Remove(BulletInfo bullet)
        {
            Log.Assert(this.bulletList.Contains(bullet), "弾丸は存在しない");
            // List.Remove drops only the first matching entry.
            this.bulletList.Remove(bullet);
        }

        /// <summary>
        /// The earliest added bullet still held, or null when the list is empty.
        /// </summary>
        public BulletInfo first
        {
            get
            {
                if (this.Count > 0)
                {
                    return this.bulletList[0];
                }
                return null;
            }
        }
    }
}
