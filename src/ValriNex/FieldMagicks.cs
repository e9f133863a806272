/*
 * Keeps the magic objects on the field in a list of MagicInfo in insertion order, with add,
 * remove, count and enumeration. Add and Remove check through Log.Assert that the entry is absent
 * or present, and each check is a linear scan by equality.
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
    /// FieldMagicks
    /// </summary>
    public class FieldMagicks : IEnumerable<MagicInfo>
    {
        private List<MagicInfo> bulletList;
        
        public FieldMagicks()
        {
            this.bulletList = new List<MagicInfo>();
            this.Clear();
        }

        IEnumerator<MagicInfo> IEnumerable<MagicInfo>.GetEnumerator()
        {
            // Enumerates the live list, so adding or removing entries during a foreach makes the
            // enumerator throw.
            return this.bulletList.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.bulletList.GetEnumerator();
        }

        /// <summary>
        /// 魔法全情報を削除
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

        public void Add(MagicInfo bullet)
        {
            Log.Assert(!this.bulletList.Contains(bullet), "すでに登録済み");
            this.bulletList.Add(bullet);
        }
        
        public void Remove(MagicInfo bullet)
        {
            Log.Assert(this.bulletList.Contains(bullet), "弾丸は存在しない");
            this.bulletList.Remove(bullet);
        }
        
        /// <summary>
        /// The earliest added entry still held, or null when the list is empty.
        /// </summary>
        public MagicInfo first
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
