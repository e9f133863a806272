/*
 * Caches asset holders for images and voices, grouped by category and keyed by asset directory
 * path, so each directory is loaded once and shared. GetAsset is the common entry point: it
 * answers at once for a finished holder, starts a load for a new path, or queues the callback on a
 * load already running. The texture and voice helpers build paths from prayer and warrior ids and
 * read from those holders, and a separate map caches the first prayer's voice clips. Initialize
 * must run before GetAsset or any voice lookup, because those paths use holder_list without a null
 * check.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Game
{
	public class GeneAsset : MonoBehaviour {
		/// <summary>
		/// Categories let Clear release one group of holders. ALL means every category when passed
		/// as type, and no exclusion when passed as ignore.
		/// </summary>
		public enum HolderType {
			ALL,
			WARRIOR,
			PRAYER_ICON,
			PRAYER_IMAGE,
			PRAYER_SOUND,
			FIRST_PRAYER_VOICE,
			PRAYERS_VOICE,
			BOSS_IMAGE,
		}
		/// <summary>
		/// Pairs a holder with the callbacks waiting for it. exec invokes them once and then drops
		/// them, so later requests go through GetAsset's direct path.
		/// </summary>
		private class AssetEndFunc {
			public Prirerex.AssetHolder asset;
			public Action<Prirerex.AssetHolder> endfunc;
			/// <summary>
			/// endfunc may be a multicast delegate built from several requests; they run in the
			/// order they were added.
			/// </summary>
			public void exec() {
				if( endfunc != null ) {
					endfunc(asset);
					endfunc = null;
				}
			}
			public void clear() {
				if( asset != null ) {
					asset.Clear();
				}
				asset = null;
				endfunc = null;
			}
		}
		/// <summary>
		/// Maps category to directory path to cache entry. It stays null until Initialize runs.
		/// </summary>
		private static Dictionary<HolderType,Dictionary<string,AssetEndFunc>> holder_list;
		/// <summary>
		/// Maps voice number to clip for the current first prayer. It is null when there is no
		/// first prayer or its load has not completed.
		/// </summary>
		private static Dictionary<int,AudioClip> first_prayer_voice;
		/// <summary>
		/// These hold handles returned by PlayVoice; 0 means no voice is being tracked, which the
		/// Stop methods check.
		/// </summary>
		public static int first_prayer_serial = 0;
		public static int prayer_voice_serial = 0;
		public class ItemInfo {
			public string icon_path;
			public int type;
			public string name;
			public string comment;
			public string counting;
			public string sprite_name;
			public Dictionary<int,Detail> details;
			public ItemInfo( int _type, string _name, string _comment, string _counting, string _sprite_name, Dictionary<int,Detail> _details = null ) {
				type = _type;
				name = _name;
				comment = _comment;
				counting = _counting;
				sprite_name = _sprite_name;
				details = _details;
			}
			/// <summary>
			/// Type 0 marks the empty entry that GetItemInfo returns for unknown types.
			/// </summary>
			public bool IsNull() {
				return (type == 0);
			}
			/// <summary>
			/// Gives a sprite for one item id, overriding the item's default sprite_name.
			/// </summary>
			public class Detail {
				public int id;
				public string sprite_name;
				public Detail( int _id, string _sprite_name ) {
					id = _id;
					sprite_name = _sprite_name;
				}
			}
		}
		/// <summary>
		/// Keyed by item type. Key 0 is the fallback entry, and details maps item id to sprite for
		/// types 3 and 5.
		/// </summary>
		private static Dictionary<int,ItemInfo> item_infos = new Dictionary<int, ItemInfo>() {
			{ 0, new ItemInfo(0, string.Empty, string.Empty, string.Empty, "item_empty") },
			{ 1, new ItemInfo(1, "戦士", string.Empty, "人", "item_fighter") },
			{ 2, new ItemInfo(2, "祈り人", string.Empty, "人", "item_pray") },
			{ 3, new ItemInfo(3, "ウル", string.Empty, "個", "item_empty", new Dictionary<int,ItemInfo.Detail>() {
					{ 1, new ItemInfo.Detail(1, "icon_uru_01") },
					{ 2, new ItemInfo.Detail(2, "icon_uru_02") },
					{ 3, new ItemInfo.Detail(3, "icon_uru_03") },
					{ 4, new ItemInfo.Detail(4, "icon_uru_04") },
				})
			},
			{ 4, new ItemInfo(4, "ドクロ", string.Empty, "個", "dokuro") },
			{ 5, new ItemInfo(5, "チケット", string.Empty, "個", "item_empty", new Dictionary<int,ItemInfo.Detail>() {
					{ 1, new ItemInfo.Detail(1, "item_1") },
					{ 2, new ItemInfo.Detail(2, "item_2") },
					{ 3, new ItemInfo.Detail(3, "item_3") },
					{ 4, new ItemInfo.Detail(4, "item_4") },
					{ 5, new ItemInfo.Detail(5, "item_5") },
					{ 6, new ItemInfo.Detail(6, "item_6") },
				})
			},
			{ 10, new ItemInfo(10, "ドクロゴールド", string.Empty, "個", "golddokuro") },
		};
		public static void Initialize() {
			holder_list = new Dictionary<HolderType, Dictionary<string, AssetEndFunc>>();
		}
		/// <summary>
		/// With type ALL, every category except ignore is cleared, and then Initialize replaces the
		/// whole map. Entries in the ignored category are therefore not cleared, but they are no
		/// longer reachable through holder_list.
		/// </summary>
		public static void Clear( HolderType type = HolderType.ALL, HolderType ignore = HolderType.ALL ) {
			if( holder_list == null ) { return; }
			if( type == HolderType.ALL ) {
				// Enumerating Keys while recursing is allowed because the recursive call only
				// empties the inner dictionaries and never changes holder_list itself.
				foreach( HolderType ty in holder_list.Keys ) {
					if( ty == ignore ) { continue; }
					Clear(ty,HolderType.ALL);
				}
				Initialize();
			}
			else if( holder_list != null ) {
				Dictionary<string,AssetEndFunc> dict = (holder_list.ContainsKey (type)) ? holder_list [type] : null;
				if( dict != null ) {
					foreach( AssetEndFunc v in dict.Values ) {
						v.clear();
					}
					// Emptying the map after releasing each holder makes later requests for these
					// paths start fresh loads.
					dict.Clear();
				}
			}
		}
		/// <summary>
		/// There are three cases. For a finished holder, end runs before this returns and pre is
		/// skipped. For a new path, pre runs, a holder is created and the load starts. For a path
		/// still loading, pre runs and end is appended to the pending callbacks. Two requests made
		/// during one load therefore share a single load, and both callbacks fire when it ends.
		/// </summary>
		public static void GetAsset( HolderType type, string path, Action<Prirerex.AssetHolder> end, Action pre = null ) {
			
			Dictionary<string,AssetEndFunc> dict = (holder_list.ContainsKey (type)) ? holder_list [type] : null;
			if( dict == null ) {
				dict = new Dictionary<string, AssetEndFunc>();
				holder_list.Add(type, dict);
			}
			
			AssetEndFunc assEnd = (dict.ContainsKey (path)) ? dict [path] : null;
			if( assEnd != null && !assEnd.asset.nowLoading ) {
				if( end != null ) {
					end (assEnd.asset);
				}
			}
			else {
				// pre runs only when the asset is not ready yet, so callers can show a placeholder
				// first.
				if( pre != null ) {
					pre();
				}
				if( assEnd == null ) {
					// 新規読み込み
					assEnd = new AssetEndFunc();
					// The entry is stored before the load starts, so a request made during the
					// load finds it and queues its callback instead of loading again.
					dict [path] = assEnd;
					assEnd.asset = Prirerex.AssetResource.MakeAssetHolder ();
					assEnd.asset.AddLoadAsset (path);
					if( end != null ) {
						assEnd.endfunc += end;
					}
					
					assEnd.asset.StartLoadAsset (
						() => {
						// exec clears the callbacks after running them, so each one fires once.
						assEnd.exec ();
					}
					);
				}
				else if( end != null ) {
					// 二重ロード防止
					assEnd.endfunc += end;
				}
			}
		}
		/// <summary>
		/// Once the holder is ready, the file's texture is placed on uiTex and then end runs. While
		/// loading, pre shows the dummy resource, or clears the texture when dummy is empty, which
		/// is the case for every caller here.
		/// </summary>
		private static void GetTexture( HolderType type, UITexture uiTex, string path, string file, string dummy = "", Action end = null ) {
			GetAsset(type, path,(Prirerex.AssetHolder asset)=>{
				// With an empty or null file, only the load is performed; WarriorVoicePlay relies
				// on this to fetch a holder without a texture.
				if( !string.IsNullOrEmpty(file) ) {
					Texture2D tex = asset.GetTexture2D( file );
					if( uiTex != null ) {
						uiTex.mainTexture = tex;
					}
				}
				if( end != null ) {
					end();
				}
			},
			()=>{
				if( dummy != string.Empty ) {
					Texture2D tex = Prirerex.Util.ResourceLoad<Texture2D>(dummy);
					if( uiTex != null ) {
						uiTex.mainTexture = tex;
					}
				}
				else if( uiTex != null ) {
					uiTex.mainTexture = null;
				}
			});
		}
		public static void GetSound( int id, int evolution, Action<Prirerex.AssetHolder> end, HolderType type = HolderType.PRAYER_SOUND ) {
			// D05 zero-pads the id: id 12 with evolution 3 gives "/Archive/Prayer/00012_3/Voice/".
			string asset_path = string.Format ("/Archive/Prayer/{0:D05}_{1}/Voice/",id,evolution);
			
			GetAsset( type, asset_path, end );
		}

		/// <summary>
		/// Replaces the first prayer's voice set. The old holders are released, then eight fixed
		/// voice numbers are read into a new clip map once the load ends. When there is no first
		/// prayer, the map becomes null and end is still called.
		/// </summary>
		public static void FirstPrayerVoiceLoad(Action end) {
			Clear (HolderType.FIRST_PRAYER_VOICE, HolderType.ALL);
			GameData.FirstPrayer prayer = GameData.GetFirstPrayer ();
			if (prayer == null) {
				first_prayer_voice = null;
				if( end != null ) {
					end();
				}
				return;
			}
			int id = prayer.master_prayer_id;
			int evolution = prayer.evolution_level;
			string asset_path = string.Format( "/Archive/Prayer/{0:D05}_{1}/Voice/", id, evolution );
			string file = string.Format ("{0:D05}_{1}",id,evolution);
			GetSound( id, evolution, (Prirerex.AssetHolder asset)=>{
				Dictionary<int,AudioClip> clips = new Dictionary<int, AudioClip>();
				// Clip names join directory, prefix and number, for example
				// "/Archive/Prayer/00012_3/Voice/00012_3_1010".
				AudioClip ac010 = asset.GetAudioClip(asset_path+file+string.Format("_{0}",1010));
				AudioClip ac020 = asset.GetAudioClip(asset_path+file+string.Format("_{0}",1020));
				AudioClip ac030 = asset.GetAudioClip(asset_path+file+string.Format("_{0}",1030));
				AudioClip ac040 = asset.GetAudioClip(asset_path+file+string.Format("_{0}",1040));
				AudioClip ac170 = asset.GetAudioClip(asset_path+file+string.Format("_{0}",1170));
				AudioClip ac191 = asset.GetAudioClip(asset_path+file+string.Format("_{0}",1191));
				AudioClip ac192 = asset.GetAudioClip(asset_path+file+string.Format("_{0}",1192));
				AudioClip ac200 = asset.GetAudioClip(asset_path+file+string.Format("_{0}",1200));
				clips.Add(1010, ac010);
				clips.Add(1020, ac020);
				clips.Add(1030, ac030);
				clips.Add(1040, ac040);
				clips.Add(1170, ac170);
				clips.Add(1191, ac191);
				clips.Add(1192, ac192);
				clips.Add(1200, ac200);
				// The map is published only after all eight clips are read, so
				// FirstPrayerVoicePlay does not see a half-filled set.
				first_prayer_voice = clips;
				if( end != null ) {
					end();
				}
			}, GeneAsset.HolderType.FIRST_PRAYER_VOICE );
		}

		/// <summary>
		/// Only ensures the prayer's voice holder is loaded under PRAYERS_VOICE; clips are read
		/// later, when they are played.
		/// </summary>
		public static void PrayerVoiceLoad(int id, int evolution, Action end) {
			string asset_path = string.Format ("/Archive/Prayer/{0:D05}_{1}/Voice/", id, evolution);
			string file = string.Format ("{0:D05}_{1}", id, evolution);
			GetSound( id, evolution, (Prirerex.AssetHolder asset)=>{
				if( end != null ) {
					end();
				}
			}, GeneAsset.HolderType.PRAYERS_VOICE );
		}

		/// <summary>
		/// Stops every voice and then plays number no. It uses the cached clip when there is one.
		/// Otherwise, if the first prayer's holder has finished loading, it reads the clip, caches
		/// it and plays it. Returns the play handle, or 0 when nothing was played, including when
		/// the clip map is null.
		/// </summary>
		public static int FirstPrayerVoicePlay(int no) {
			Prirerex.SoundUtil.StopVoiceAll();
			first_prayer_serial = 0;
			if( first_prayer_voice != null ) {
				if( first_prayer_voice.ContainsKey (no) ) {
					AudioClip clip = first_prayer_voice [no];
					first_prayer_serial = Prirerex.SoundUtil.PlayVoice (clip);
				}
				else if( holder_list.ContainsKey(HolderType.FIRST_PRAYER_VOICE) ) {
					GameData.FirstPrayer prayer = GameData.GetFirstPrayer ();
					int id = prayer.master_prayer_id;
					int evolution = prayer.evolution_level;
					string asset_path = string.Format ("/Archive/Prayer/{0:D05}_{1}/Voice/", id, evolution);
					string file = string.Format ("{0:D05}_{1}", id, evolution);
					Dictionary<string,AssetEndFunc> funcs = holder_list[HolderType.FIRST_PRAYER_VOICE];
					Prirerex.AssetHolder asset = (funcs.ContainsKey(asset_path))? funcs[asset_path].asset: null;
					if( asset != null && !asset.nowLoading ) {
						AudioClip ac = asset.GetAudioClip (asset_path + file + string.Format ("_{0}", no));
						// The clip is cached so that later plays of this number skip the holder
						// lookup.
						first_prayer_voice.Add (no, ac);
						first_prayer_serial = Prirerex.SoundUtil.PlayVoice (ac);
					}
				}
			}
			return first_prayer_serial;
		}

		/// <summary>
		/// Stops only the voice started by FirstPrayerVoicePlay.
		/// </summary>
		public static void FirstPrayerVoiceStop() {
			if( first_prayer_serial != 0 ) {
				Prirerex.SoundUtil.Stop (first_prayer_serial);
				first_prayer_serial = 0;
			}
		}

		/// <summary>
		/// Reads the text stored under the same name as the voice clip. Returns an empty string
		/// when there is no first prayer or its holder has not been requested.
		/// </summary>
		public static string FirstPrayerVoiceText(int no) {
			string ret = string.Empty;
			GameData.FirstPrayer prayer = GameData.GetFirstPrayer ();
			if (prayer != null && holder_list.ContainsKey(HolderType.FIRST_PRAYER_VOICE)) {
				Dictionary<string,AssetEndFunc> funcs = holder_list[HolderType.FIRST_PRAYER_VOICE];
				int id = prayer.master_prayer_id;
				int evolution = prayer.evolution_level;
				string asset_path = string.Format ("/Archive/Prayer/{0:D05}_{1}/Voice/", id, evolution);
				string file = string.Format ("{0:D05}_{1}", id, evolution);
				if( funcs.ContainsKey(asset_path) ) {
					Prirerex.AssetHolder asset = funcs[asset_path].asset;
					ret = asset.GetString (asset_path + file + string.Format ("_{0}", no));
				}
			}
			return ret;
		}

		public static int PrayerVoicePlay(int id, int evolution, int no) {
			// During the tutorial no voice plays and 0 is returned.
			if( TutorialManager.IsTutorial() ) { return 0; }
			string asset_path = string.Format ("/Archive/Prayer/{0:D05}_{1}/Voice/", id, evolution);
			string file = string.Format ("{0:D05}_{1}", id, evolution);
			// Unlike FirstPrayerVoicePlay, this neither starts a load nor stops other voices; it
			// returns 0 unless PrayerVoiceLoad's holder has finished loading.
			if( holder_list.ContainsKey(HolderType.PRAYERS_VOICE) ) {
				Dictionary<string,AssetEndFunc> funcs = holder_list[HolderType.PRAYERS_VOICE];
				Prirerex.AssetHolder asset = (funcs.ContainsKey(asset_path))? funcs[asset_path].asset: null;
				if( asset != null && !asset.nowLoading ) {
					AudioClip ac = asset.GetAudioClip(asset_path+file+string.Format("_{0}",no));
					prayer_voice_serial = Prirerex.SoundUtil.PlayVoice(ac);
					return prayer_voice_serial;
				}
			}
			return 0;
		}

		public static void PrayerVoiceStop() {
			if( prayer_voice_serial != 0 ) {
				Prirerex.SoundUtil.Stop (prayer_voice_serial);
				prayer_voice_serial = 0;
			}
		}

		/// <summary>
		/// Reads the text stored under the voice clip's name; it returns an empty string until the
		/// holder has been requested.
		/// </summary>
		public static string PrayerVoiceText(int id, int evolution, int no) {
			string ret = string.Empty;
			if( holder_list.ContainsKey(HolderType.PRAYERS_VOICE) ) {
				Dictionary<string,AssetEndFunc> funcs = holder_list[HolderType.PRAYERS_VOICE];
				string asset_path = string.Format ("/Archive/Prayer/{0:D05}_{1}/Voice/", id, evolution);
				string file = string.Format ("{0:D05}_{1}", id, evolution);
				if( funcs.ContainsKey (asset_path) ) {
					Prirerex.AssetHolder asset = funcs [asset_path].asset;
					ret = asset.GetString (asset_path + file + string.Format ("_{0}", no));
				}
			}
			return ret;
		}

		public static void GetPrayerIcon( UITexture uiTex, GameData.PrayerParam param ) {
			GetPrayerIcon (uiTex,param.master.master_prayer_id,param.param.prayer_evolution_level);
		}
		/// <summary>
		/// The holder is keyed by directory and the file is a full path inside it: id 12 with
		/// evolution 3 gives "/Archive/Prayer/00012_3/Icon/s_00012_3".
		/// </summary>
		public static void GetPrayerIcon( UITexture uiTex, int id, int evolution ) {
			string asset_path = string.Format ("/Archive/Prayer/{0:D05}_{1}/Icon/",id,evolution);
			string file = asset_path + string.Format ("s_{0:D05}_{1}",id,evolution);
			string dummy = string.Empty;
			GetTexture (HolderType.PRAYER_ICON, uiTex, asset_path, file, dummy);
		}

		public static void GetPrayerImage( UITexture uiTex, GameData.PrayerParam param ) {
			GetPrayerImage (uiTex,param.master.master_prayer_id,param.param.prayer_evolution_level);
		}
		public static void GetPrayerImage( UITexture uiTex, int id, int evolution ) {
			string asset_path = string.Format ("/Archive/Prayer/{0:D05}_{1}/Image/",id,evolution);
			string file = asset_path + string.Format ("{0:D05}_{1}",id,evolution);
			string dummy = string.Empty;
			GetTexture (HolderType.PRAYER_IMAGE, uiTex, asset_path, file, dummy);
		}
		
		public static void GetWarriorIcon( UITexture uiTex, GameData.WarriorParam param ) {
			GetWarriorIcon (uiTex, param.master.warrior_type, param.param.warrior_attribute);
		}
		/// <summary>
		/// D02 pads the type: type 7 with attribute 0 gives "/Archive/Fighter/07/s_warrior07_0".
		/// Icon, image, outline and voice for one type share a single WARRIOR holder.
		/// </summary>
		public static void GetWarriorIcon( UITexture uiTex, int type, int attribute = 0 ) {
			Prirerex.Log.Assert( type != 0 );
			string asset_path = string.Format ("/Archive/Fighter/{0:D02}/",type);
			string file = asset_path + string.Format ("s_warrior{0:D02}_{1}",type,attribute);
			string dummy = string.Empty;
			GetTexture (HolderType.WARRIOR, uiTex, asset_path, file, dummy);
		}

		public static void GetWarriorImage( UITexture uiTex, GameData.WarriorParam param ) {
			GetWarriorImage (uiTex, param.master.warrior_type, param.param.warrior_attribute);
		}
		public static void GetWarriorImage( UITexture uiTex, int type, int attribute ) {
			Prirerex.Log.Assert( type != 0 );
			string asset_path = string.Format ("/Archive/Fighter/{0:D02}/",type);
			string file = asset_path + string.Format ("warrior{0:D02}_{1}",type,attribute);
			string dummy = string.Empty;
			GetTexture (HolderType.WARRIOR, uiTex, asset_path, file, dummy);
		}
		public static void GetWarriorOutline( UITexture uiTex, GameData.WarriorParam param ) {
			GetWarriorOutline (uiTex, param.master.warrior_type);
		}
		public static void GetWarriorOutline( UITexture uiTex, int type ) {
			Prirerex.Log.Assert( type != 0 );
			string asset_path = string.Format ("/Archive/Fighter/{0:D02}/",type);
			string file = asset_path + string.Format ("warrior{0:D02}_outline",type);
			string dummy = string.Empty;
			GetTexture (HolderType.WARRIOR, uiTex, asset_path, file, dummy);
		}
		
		/// <summary>
		/// When the type's holder is loaded, the voice plays now and its handle is returned.
		/// Otherwise a load is requested, or queued onto one already running, and this method calls
		/// itself again when it ends. In that case 0 is returned and the later handle is discarded.
		/// Type 7 with no 5 gives "v_warrior07_05".
		/// </summary>
		public static int WarriorVoicePlay( int type, int no ) {
			string asset_path = string.Format ("/Archive/Fighter/{0:D02}/",type);
			string file = asset_path + string.Format ("v_warrior{0:D02}_{1:D02}",type,no);
			if( holder_list.ContainsKey (HolderType.WARRIOR) ) {
				Dictionary<string,AssetEndFunc> funcs = holder_list [HolderType.WARRIOR];
				Prirerex.AssetHolder asset = (funcs.ContainsKey (asset_path)) ? funcs [asset_path].asset : null;
				if (asset != null && !asset.nowLoading) {
					AudioClip ac = asset.GetAudioClip (file);
					return Prirerex.SoundUtil.PlayVoice (ac);
				}
			}
			GetTexture ( HolderType.WARRIOR, null, asset_path, null, string.Empty, ()=>{
				WarriorVoicePlay(type, no);
			});
			return 0;
		}

		public static void GetBossImage( UITexture uiTex, string file ) {
			// The holder is keyed by the file's directory, and the full file path is read from it.
			string asset_path = Prirerex.Asset.PathUtil.GetDirectory(file);
			string dummy = string.Empty;
			GetTexture (HolderType.BOSS_IMAGE, uiTex, asset_path, file, dummy);
		}

		
		/// <summary>
		/// Unknown types map to entry 0; for example, type 7 returns the empty item.
		/// </summary>
		public static ItemInfo GetItemInfo( int item_type ) {
			if( !item_infos.ContainsKey(item_type) ) {
				item_type = 0;
			}
			return item_infos[item_type];
		}
		/// <summary>
		/// A matching detail's sprite wins; otherwise the type's sprite is used. (3, 2) gives
		/// "icon_uru_02", (3, 9) gives "item_empty", and type 1 always gives "item_fighter".
		/// </summary>
		public static string GetItemSpriteName( int item_type, int item_id ) {
			ItemInfo info = GetItemInfo(item_type);
			if( info.details == null || !info.details.ContainsKey(item_id) ) {
				return info.sprite_name;
			}
			return info.details[item_id].sprite_name;
		}
		
		
		
	}
}
