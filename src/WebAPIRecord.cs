/*
 * Records successful WebAPI responses to a text file beside the project's data folder, and later
 * replays them per endpoint from a bundled resource, as in the tutorial mode that Get checks.
 * Write normalizes each response and counts written lines per API in point. Load groups the
 * resource's lines by API in apidata, and Get hands them out in order, using point as a per-API
 * read cursor. SavePoint writes the cursors under a number; LoadPoint restores a numbered set,
 * steps some cursors back and arms a one-time /user/info skip.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;

using Prirerex;
using WebAPIData;
using WebAPIResponse;

/// <summary>
/// WebAPI記録・記録再生クラス
/// </summary>
public class WebAPIRecord : MonoBehaviour {
	/// <summary>
	/// Set by Write's first call, so only that call truncates the record file and later calls in
	/// the same run append.
	/// </summary>
	private static bool append = false;
	/// <summary>
	/// Recorded response lines keyed by API path, in file order. It is null until Load runs, and
	/// Get dereferences it without a null check, so Load must come first.
	/// </summary>
	public static Dictionary<string,List<string>>  apidata;
	/// <summary>
	/// Per-API count, created lazily. While recording it is the number of lines written; while
	/// replaying it is the index of the next line Get returns.
	/// </summary>
	public static Dictionary<string,int>  point;
	/// <summary>
	/// Set by LoadPoint; makes the next replayed /user/info call return null once.
	/// </summary>
	private static bool skip_flag = false;
	
	/// <summary>
	/// One line of the save-point file: a number and the point dictionary serialized to a JSON
	/// string.
	/// </summary>
	private class _SavePoint {
		public int no;
		public string data;
	}
	
	private static bool append_p = false;
	
	/// <summary>
	/// append is not reset here, so a name set after the first Write is opened for appending rather
	/// than recreated.
	/// </summary>
	public static void SetFile( string name ){
		filename = name;
	}
	private static string filename = @"apirecord.txt";
	private static string pointname = @"savepoint.txt";
	
	public static void Write( string text ){
		
		// The file goes in the parent of Application.dataPath, not inside it.
		DirectoryInfo current = Directory.GetParent( Application.dataPath );
		StreamWriter writer;
		FileInfo f = new FileInfo(  current + @"/" + filename );
		if( append )
			writer = f.AppendText();
		else
		{
			writer = f.CreateText();
			append = true;
		}
		
		WebAPI.Recv res = text.ToObject< WebAPI.Recv >();
		// Responses that fail WebAPIStatus.IsOk are not written, though the file is still opened
		// and, on the first call, truncated.
		if(WebAPIStatus.IsOk(res)) {
			bool opt = true;

			// Cuts from "echo":{ through the first "}," after it, e.g.
			// {"a":1,"echo":{"x":2},"b":3} becomes {"a":1,"b":3}; nothing is cut if the key sits
			// at index 0 or no "}," follows.
			int sindex = res.data.IndexOf("\"echo\":{");
			if( sindex > 0 ){
				int eindex = res.data.IndexOf("},", sindex );
				if( sindex < eindex ){
					Debug.Log( "pre:" + res.data );
					Debug.Log( "remove:" + res.data.Substring(sindex, eindex - sindex + 2) );
					res.data = res.data.Remove( sindex, eindex - sindex + 2 );
					Debug.Log( "post:" + res.data );
				}
			}
			
			// Login, master and tutorial responses are left out of the record; home, announce,
			// present, ordeal and achievement responses are kept with their lists emptied and
			// counts zeroed.
			switch( res.api ){
				case "/debug/user/login/unique_name":
				case "/master/setting":
				case "/master/article":
				case "/master/warrior":
				case "/master/prayer":
				case "/master/memorypiece":
				case "/tutorial/get":
				case "/execute/tutorial/step":
				case "/execute/tutorial/save":
					opt = false;
					break;
				case "/home/info":
					{
						var data = res.data.ToObject< HomeInfoData >(true);
						data.present_num = 0;
						data.is_new_stamp = 0;
						data.new_achieve_ordeal_count = 0;
						data.new_achieve_ordeal_list = new List<SerialIDList>();
						data.new_achievement_count = 0;
						data.new_achievement_list = new List<AchievementList>();
						res.data = data.ToJson();							
					}
					break;
				case "/announce/message":
					{
						var data = res.data.ToObject< AnnounceMessageData >(true);
						data.count = 0;
						data.message_list = new List< AnnounceMessageList >();
						res.data = data.ToJson();							
					}
					break;
				case "/announce/banner":
					{
						var data = res.data.ToObject< AnnounceBannerData >(true);
						data.count = 0;	
						data.banner_list = new List< AnnounceBannerList >();
						res.data = data.ToJson();							
					}
					break;
				case "/present/list":
					{
						var data = res.data.ToObject< PresentListData >(true);
						data.count = 0;
						data.present_list = new List< PresentList >();
						res.data = data.ToJson();							
					}
					break;
				case "/ordeal/list":
					{
						var data = res.data.ToObject< OrdealListData >(true);
						data.count = 0;
						data.ordeal_list = new List< OrdealList >();
						res.data = data.ToJson();							
					}
					break;
				case "/achievement/list":
					{
						var data = res.data.ToObject< AchievementListData >(true);
						data.count = 0;
						data.achievement_list = new List< AchievementList > ();
						res.data = data.ToJson();							
					}
					break;
			}

			// 以下の値が不一致になるので
			res.datetime = "0000-00-00 00:00:00";
			res.unixtime = 0;
			res.cost = 0;

			// Re-serializing here makes the written line carry every change above.
			text = res.ToJson();
			
			if( opt ){
				// Only lines actually written are counted, which is the state SavePoint later
				// stores.
				if( point == null )
					point = new Dictionary<string,int>();
				if( point.ContainsKey(res.api))
					point[res.api]++;
				else
					point[res.api] = 1;

				writer.WriteLine(text);
			}
		}
		
		writer.Flush();
		writer.Close();
	}
	
	public static void Load(){
		if( apidata != null )	// 二重ロード防止
			return;
		apidata = new Dictionary<string, List<string>>();

		// \r\n is normalized before splitting on \n; blank lines and non-OK responses are skipped,
		// and order within each API is kept.
		string _text = Prirerex.Util.ResourceLoadString( "Tutorial/Data/apirecord" );
		if( _text != null){
			string[] _texts = _text.Replace("\r\n", "\n").Split('\n');
			foreach( string _t in _texts ){
				if( !string.IsNullOrEmpty(_t) ){
					var res = _t.ToObject< WebAPI.Recv >();
					if(WebAPIStatus.IsOk(res)) {
						if( !apidata.ContainsKey(res.api))
							apidata[res.api] = new List<string>();
						List< string > lst1 = apidata[res.api];
						lst1.Add( _t );						
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Returns null when the API has no recording or its lines are used up, in tutorial mode for
	/// the debug login path, and once for /user/info after LoadPoint.
	/// </summary>
	public static string Get( string api ){
		if( WebAPI.apimode == WebAPI.MODE.tutorial ){
			switch( api ){
				case "/debug/user/login/unique_name":
					Debug.Log("/debug/user/login/unique_name");
					return null;
			}
		}
		
		if( apidata.ContainsKey(api)){
			if( point == null )
				point = new Dictionary<string,int>();
			
			int index = point.ContainsKey(api)?point[api]:0;

			List< string > lst = apidata[api];
			if( index < lst.Count ){
				// The cursor advances before the switch, so a skipped /user/info still consumes
				// its line.
				string ret = lst[index++];
				point[api] = index;
				switch( api ){
					case "/pregnancy/list":
						{
							var res = ret.ToObject< WebAPI.Recv >(true);
							var data = res.data.ToObject< PregnancyListData >(true);
							foreach( PregnancyList p in data.pregnancy_list ){
								// Recorded timers are replaced: each entry now ends 2400 seconds
								// after GetNow, with 2400 seconds remaining.
								p.childbearing_term = Game.GameData.DateToString( Game.GameData.GetNow().AddSeconds( 2400 ) ); 	// 出産完了予定日時(Ymd H:i:s形式)
								p.childbearing_remain = 2400;	// 出産完了予定日時までの残り時間(秒)
							}
							res.data = data.ToJson();
							ret = res.ToJson();
						}
						break;
					case "/user/info":
						if( skip_flag ){
							skip_flag = false;
							return null;
						}
						break;
				}
				return ret;
			}
			
		}
		return null;
	}
	
	// ゲーム終了時に現在のポイントを保持し、次回起動時に復元
	public static void SavePoint( int no ){
		// Each call appends one JSON line holding no and point as a string, or an empty string
		// when point is null; the first call in a run truncates the file.
		DirectoryInfo current = Directory.GetParent( Application.dataPath );
		StreamWriter writer;
		FileInfo f = new FileInfo(  current + @"/" + pointname );
		if( append_p )
			writer = f.AppendText();
		else
		{
			writer = f.CreateText();
			append_p = true;
		}
		
		string pointtext = "";
		if( point != null ){
			pointtext = point.ToJson();
			Debug.Log("SaveData:" + pointtext);
		}
		_SavePoint p = new _SavePoint();
		p.no = no;
		p.data = pointtext;
		pointtext = p.ToJson();
		
		writer.WriteLine(pointtext);
		
		writer.Flush();
		writer.Close();
	}
	
	/// <summary>
	/// Steps the cursor back by one without going below zero, e.g. 3 becomes 2 and 0 stays 0.
	/// </summary>
	public static void AdjustPoint( string api ){
		if( point != null && point.ContainsKey( api ) && point[api] > 0 )
			point[api]--;
	}
		
	public static void LoadPoint( int no ){
		// If several lines share the same no, each one replaces point in turn, so the last match
		// wins.
		string _text = Prirerex.Util.ResourceLoadString( "Tutorial/Data/savepoint" );
		if( _text != null){
			string[] _texts = _text.Replace("\r\n", "\n").Split('\n');
			foreach( string _t in _texts ){
				if( !string.IsNullOrEmpty(_t) ){
					var res = _t.ToObject< _SavePoint >();
					if( res != null && res.no == no ){
						if( !string.IsNullOrEmpty( res.data ) ){
							point = res.data.ToObject< Dictionary<string,int> >();
						}else
							point = null;
						
						if( point == null )
							point = new Dictionary<string,int>();
						List< string > lst = new List<string>();
						foreach( KeyValuePair<string, int> _p in point ){
							lst.Add(_p.Key);
						}

						// These cursors step back so their responses are served again after a
						// restore; /user/info steps back twice, e.g. 3 becomes 1.
						AdjustPoint("/user/info");
						AdjustPoint("/user/info");
						AdjustPoint("/master/setting");
						AdjustPoint("/master/article");
						AdjustPoint("/master/warrior");
						AdjustPoint("/master/prayer");
						AdjustPoint("/album/prayer/list");
						AdjustPoint("/home/info");
						AdjustPoint("/ordeal/list");
						AdjustPoint("/achievement/list");
						AdjustPoint("/warrior/list");
						AdjustPoint("/prayer/list");
						AdjustPoint("/party/list");
						AdjustPoint("/announce/message");
						AdjustPoint("/announce/banner");
					}
				}
			}
			// The skip is armed whenever the resource loads, even if no line matched no.
			skip_flag = true;
		}
	}
}
