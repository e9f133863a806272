/*
 * Builds an in-memory prayer album from the master prayer table, the server's owned-prayer list
 * and locally saved flags, and persists those flags. MakeCollection must run first, because it
 * creates the two static maps the other methods read. item_list holds one list per prayer group,
 * sorted and gap-filled so that position i holds album number i+1 when numbers are unique. id_list
 * maps master prayer ids to the same Item objects. SaveCollection writes flags to PlayerPrefs, and
 * a later MakeCollection uses them to clear the new marks.
 */
using UnityEngine;
using System.Collections.Generic;
using Prirerex;
using WebAPIData;
using WebAPIResponse;

namespace Game
{
public class PrayerCollection
{
	public class Item
	{
		public MasterPrayerList master;
		public int        group;
		public int        evolution_level;
		public bool       new_flag;
		public bool       get_flag;
		public bool       look_flag;
		public int        album_no;
	}
	public class SaveFlag
	{
		public int   group;
		public int   album_no;
		public int   evolution_level;
	}

	const int album_version = 1;

	static Dictionary<int, List<Item>> item_list;
	static Dictionary<int, Item>  id_list;
	static System.Comparison<Item> blh;

	public static void MakeCollection( AlbumPrayerListData album )
	{
		item_list = new Dictionary<int, List<Item>>();
		id_list = new Dictionary<int, Item>();

		//とりあえず６つの空のリストを作る
		for(int i = 0; i < 6; i++ ){
			List<Item> list = new List<Item>();
			item_list.Add( i+1, list );
		}

		//カタログリスト全部突っ込む
		foreach(MasterPrayerList entry in GeneDB.MasterPrayer.table){
			List<Item> list = item_list.ContainsKey( entry.prayer_group )? item_list[entry.prayer_group] : null;
			if(list == null){
				list = new List<Item>();
				item_list.Add( entry.prayer_group, list );
			}
			Item item = new Item();
			item.master = entry;
			item.group = entry.prayer_group;
			item.album_no = entry.prayer_album_no;

			list.Add( item );
			id_list[ entry.master_prayer_id ] = item;
		}
		foreach(KeyValuePair<int, List<Item>> pair in item_list){
			//アルバムインデックス順に並び替えて
			pair.Value.Sort( (a, b)=>{ return a.album_no - b.album_no; } );
			//間が空いてたら空のアイテムを挿入する
			for(int i = 0; i < pair.Value.Count; i++){
				// Fills gaps with placeholder items that have no master. For example, album
				// numbers 1,3 become 1,(empty 2),3, because at i=1 the value 3 exceeds 2, so an
				// empty item is inserted there.
				if(pair.Value[i].album_no > i + 1){
					Item empty = new Item();
					empty.group = pair.Key;
					empty.album_no = i + 1;
					pair.Value.Insert( i, empty );
				}
			}
		}
		//所持リスト反映
		foreach(PrayerAlbumList entry in album.album_list){
			MasterPrayerList master = GeneDB.MasterPrayer.ByPrayerID( entry.master_prayer_id );
			// This indexing relies on the gap-filled layout, which puts an owned prayer at
			// position prayer_album_no - 1 of its group.
			Item item = item_list[ master.prayer_group ][ master.prayer_album_no - 1 ];
			item.new_flag = true;
			item.get_flag = true;
			item.evolution_level = entry.prayer_evolution_level;
		}
		//NewのIN減らし
		int ver = PlayerPrefs.GetInt("prayer_album_version", 0);
		string str = PlayerPrefs.GetString("prayer_album", string.Empty);
		// Saved flags are applied only when their stored version equals album_version; otherwise
		// every owned item stays marked new.
		if(ver == album_version && str != string.Empty){
			List<SaveFlag> flags = JsonUtil.ToObject<List<SaveFlag>>(str, true);
			foreach(SaveFlag save in flags){
				Item item = item_list[ save.group ][ save.album_no - 1 ];
				item.new_flag = false;
			}
		}
	}
	public static List<Item> GetCollection(int group)
	{
		List<Item> items = item_list.ContainsKey( group )? item_list[group] : null;
		return items;
	}
	public static Item GetCollectionItem(GameData.PrayerParam prayer)
	{
		Item item = null;
		List<Item> list = GetCollection( prayer.master.prayer_group );
		if(list != null){
			item = list.Find((Item i)=>{return i.album_no == prayer.master.prayer_album_no;});
		}
		return item;
	}
	public static void UpdateCollectionItem(GameData.PrayerParam prayer)
	{
		Item item = id_list[ prayer.master.master_prayer_id ];
		if(!item.get_flag){
			item.get_flag = true;
			item.new_flag = true;
		}
		if(item.evolution_level < prayer.param.prayer_evolution_level ){
			item.evolution_level = prayer.param.prayer_evolution_level;
		}
	}

	public static void SaveCollection()
	{
		//大量に保持しなくていいようにNewをフラグ落とす
		List<SaveFlag> saves = new List<SaveFlag>();
		foreach(KeyValuePair<int, List<Item>> pair in item_list){
			foreach(Item item in pair.Value){
				// Saves owned items that are no longer new and new items already looked at, so
				// both lose their new mark on the next MakeCollection.
				if( (item.get_flag && item.new_flag == false) || (item.new_flag && item.look_flag) ){
					SaveFlag save = new SaveFlag();
					save.group = item.group;
					save.album_no = item.album_no;
					save.evolution_level = item.evolution_level;
					saves.Add( save );
				}
			}
		}

		string json = JsonUtil.ToJson(saves, false, true);

		// Writes version 1, which equals album_version, so MakeCollection accepts this data on the
		// next load.
		PlayerPrefs.SetInt( "prayer_album_version", 1 );
		PlayerPrefs.SetString( "prayer_album", json );
		PlayerPrefs.Save();
	}
}
}
