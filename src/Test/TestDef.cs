/*
 * Holds three test tables read from CSV text in a shared asset holder: episodes, prayers and
 * skits. Each has static lookups. Initialize must run before any lookup, since the tables stay
 * null until then.
 */
using System.Collections.Generic;
using System.Linq;
using Game;
using Prirerex;

namespace Test
{
	public static class TestDefEpisodeList
	{
		public const string Path = "/Archive/Table/$TestData/skit_episode_list.csv";
		static public void Initialize( Prirerex.AssetHolder holder )
		{
			string s = holder.GetString( Path );
			masterTable = GeneCSV.ToObject< WebAPIData.EpisodeList >( s );
		}

		static public List< WebAPIData.EpisodeList > masterTable{ get; private set; }
		
		/// <summary>
		/// マスタレコードを取得
		/// </summary>
		static public WebAPIData.EpisodeList ByMasterPrayerEpisodeID( int master_prayer_episode_id )
		{
			foreach( var row in TestDefEpisodeList.masterTable )
			{
					if( row.master_prayer_episode_id == master_prayer_episode_id )
						{
								return row;
						}
			}
			return null;
		}
		
		/// <summary>
		/// 祈念ごとのストーリーを取得
		/// </summary>
		/// <returns>祈念ごとのストーリー</returns>
		/// <param name="master_prayer_id">祈念ID</param>
		static public List<WebAPIData.EpisodeList> GetPrayerEpisode( int master_prayer_id )
		{
		var result = from conduction in TestDefEpisodeList.masterTable
			where conduction.master_prayer_id == master_prayer_id
				select conduction;
		
		return result.ToList();
		}
	}

	public static class TestDefMasterPrayer
	{
		public const string Path = "/Archive/Table/$TestData/master_prayer.csv";
	
		static public void Initialize( Prirerex.AssetHolder holder )
		{
			masterMap = new Dictionary< int, WebAPIData.MasterPrayerList >();

			string s = holder.GetString( Path );
			masterTable = GeneCSV.ToObject< WebAPIData.MasterPrayerList >( s );
			// If two rows share an id, the later row replaces the earlier one in the map.
			foreach ( var row in masterTable )
			{
				masterMap[ row.master_prayer_id ] = row;
			}
		}

		static private Dictionary< int, WebAPIData.MasterPrayerList > masterMap;

		static public List< WebAPIData.MasterPrayerList > masterTable { get; private set; }

		/// <summary>
		/// 祈念IDから祈念レコードを求める
		/// </summary>
		static public WebAPIData.MasterPrayerList ByPrayerID( int prayer_id )
		{
			if ( !masterMap.ContainsKey( prayer_id ) )
			{
				Prirerex.Log.Warning( "prayer_id:{0} の名前を取得できない", prayer_id );
				return new WebAPIData.MasterPrayerList();
			}
			return masterMap[ prayer_id ];
		}
	}

	public static class TestDefSkitViewerList
	{
		public const string Path = "/Archive/Table/$TestData/skit.csv";
		
		/// <summary>
		/// The CSV converter fills this type, which carries the id, title and script file name used
		/// by GetSkitScript.
		/// </summary>
		public class Row : Dictionary< string, string >
		{
			public int skitID;
			public string title;
			public string scriptName;
		}
	
		static public void Initialize( Prirerex.AssetHolder holder )
		{
			string s = holder.GetString( Path );
			masterTable = GeneCSV.ToObject< Row >( s );
		}
		
		static public List< Row > masterTable{ get; private set; }
		
		/// <summary>
		/// Returns the first row with the id, or null.
		/// </summary>
		static public Row BySkitID( int skitid )
		{
			foreach( var row in TestDefSkitViewerList.masterTable )
			{
				if ( row.skitID == skitid )
				{
					return row;
				}
			}
			return null;
		}
	}
}
