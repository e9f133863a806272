/*
 * Keeps the fighters on the field both in a dictionary keyed by serial and in a list in insertion
 * order; Add and Remove update both, and Count reads the list. Lookups go by serial, by
 * FighterPlace through a linear scan, or by the deadEnd flag. The first, secondPlayer and
 * thirdPlayer properties fetch by place without logging a miss.
 */
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using Prirerex;
using UnityEngine;
using ValriNex;

namespace ValriNex
{
	/// <summary>
	/// FieldFighters
	/// </summary>
	public class FieldFighters : IEnumerable<KeyValuePair<int, FighterInfo>>
	{
		private Dictionary<int, FighterInfo> fighterDictionary;
		
		/// <summary>
		/// Public read access to the same fighters in the order they were added; changes made to it
		/// directly bypass the dictionary.
		/// </summary>
		public List<FighterInfo> fighterInfoList
		{
			get;
			private set;
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public FieldFighters()
		{
			this.fighterDictionary = new Dictionary<int, FighterInfo>();
			this.fighterInfoList = new List<FighterInfo>();
			this.Clear();
		}
		
		IEnumerator<KeyValuePair<int, FighterInfo>> IEnumerable<KeyValuePair<int, FighterInfo>>.GetEnumerator()
		{
			return this.fighterDictionary.GetEnumerator();
		}
		
		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.fighterDictionary.GetEnumerator();
		}

		/// <summary>
		/// キャラクター全情報を削除
		/// </summary>
		public void Clear()
		{
			this.fighterDictionary.Clear();
			this.fighterInfoList.Clear();
		}
		
		/// <summary>
		/// Counts fighters whose deadEnd is false; 0 when empty.
		/// </summary>
		public int GetUnDeadEndCount()
		{
			int count = 0;
			foreach(var player in this.fighterDictionary)
			{
				if (!player.Value.deadEnd)
				{
					count++;
				}
			}
			return count;
		}


		/// <summary>
		/// 要素数
		/// </summary>
		public int Count
		{
			get
			{
				return this.fighterInfoList.Count;
			}
		}

		/// <summary>
		/// プレイヤーを追加
		/// </summary>
		public void Add(FighterInfo fighter)
		{
			Log.Assert(!this.fighterDictionary.ContainsKey(fighter.serial), "serial:{0} は登録済み", fighter.serial);
			this.fighterDictionary[fighter.serial] = fighter;
			this.fighterInfoList.Add(fighter);
		}
        
		/// <summary>
		/// プレイヤーを除外
		/// </summary>
        public void Remove(FighterInfo info)
        {
			// No existence check: removing an absent fighter leaves both collections unchanged.
			// The dictionary entry is removed by serial, the list entry by equality.
			this.fighterInfoList.Remove(info);
			this.fighterDictionary.Remove(info.serial);
		}

		/// <summary>
		/// プレイヤーを追加
		/// </summary>
		public void AddFromList(IEnumerable<FighterInfo> list)
		{
			foreach(FighterInfo f in list)
			{
				this.Add(f);
			}
		}

		/// <summary>
		/// シリアル番号からFighterInfoを取得
		/// </summary>
		public FighterInfo GetFromSerial (int serial, bool force = true)
		{
			FighterInfo info;
			if (this.fighterDictionary.TryGetValue(serial, out info))
			{
				return info;
			}
			if (force)
			{
				Log.Error("serial:{0} に対応するPlayer情報は無い", serial);
			}
			else
			{
				Log.Warning("serial:{0} に対応するPlayer情報は無い", serial);
			}
			return null;
		}


		public FighterInfo GetUnDeadEndFighter()
		{
			foreach(var player in this.fighterDictionary)
			{
				if (!player.Value.deadEnd)
				{
					// Returns the first fighter in dictionary enumeration order whose deadEnd is
					// false, or null if none.
					return player.Value;
				}
			}
			return null;
		}
		
		/// <summary>
		/// シリアル番号で、プレイヤーの存在を調べる
		/// </summary>
		public bool ExistsFromSerial (int serial)
		{
			return this.fighterDictionary.ContainsKey(serial);
		}
		
		/// <summary>
		/// プレイヤーの存在を調べる
		/// </summary>
		public bool Exists(FighterInfo fighter)
		{
			// Scans all values with the default equality comparer, unlike ExistsFromSerial, which
			// is a hash lookup by key.
			return this.fighterDictionary.ContainsValue(fighter);
		}
		
		/// <summary>
		/// ポジション指定で、プレイヤーを読み込む
		/// </summary>
		public FighterInfo GetFromPosition(FighterPlace pos, bool force = true)
		{
			foreach(var p in this.fighterDictionary)
			{
				// The first match wins if two fighters share a place; with force false, a miss
				// returns null without logging.
				if (p.Value.place == pos)
				{
					return p.Value;
				}
			}
			
			if (force)
			{
				Log.Error("pos:{0} に対応するPlayerは存在しない", pos);
			}

			return null;
		}

		/// <summary>
		/// 後方の先頭のプレイヤーを取得
		/// </summary>
		public FighterInfo first
		{
			get
			{
				// first means the fighter at FighterPlace.First, not the first one added.
				return this.GetFromPosition(FighterPlace.First, false);
			}
		}

		/// <summary>
		/// 後方のプレイヤー２を取得
		/// </summary>
		public FighterInfo secondPlayer
		{
			get
			{
				return this.GetFromPosition(FighterPlace.Second, false);
			}
		}

		/// <summary>
		/// 後方のプレイヤー３を取得
		/// </summary>
		public FighterInfo thirdPlayer
		{
			get
			{
				return this.GetFromPosition(FighterPlace.Third, false);
			}
		}
		
		/// <summary>
		/// シリアル番号でプレイヤーを読み込む
		/// </summary>
		public FighterInfo this[int serial]
		{
			get
			{
				return this.GetFromSerial(serial, false);
			}
		}
	}
}
