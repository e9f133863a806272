/*
 * Supplies skit data to the game, either from the server or, when isLocalDebug is set, from test
 * tables after a one-second timer delay. Initialize must run before the server paths, because it
 * creates the WebAPI they use. Clear cancels pending requests and the timer. Episode lists are
 * wrapped as SkitEpisodeInfo. Memory pieces and master prayer lookups read data already held by
 * UserData and WebAPI.
 */
using System.Collections.Generic;

using Prirerex;

namespace Game
{
	//------------------------------------
	public class SkitData
	{
		/// <summary>
		/// Static, so switching it affects every instance and also the synchronous lookups below.
		/// </summary>
		public static bool isLocalDebug = false;
		
		//------------------------------------
		public SkitData()
		{
			waitTimer = new Prirerex.WaitTimerSecond();
			webAPI = null;
		}

		//------------------------------------
		public void Initialize()
		{
			// Created only once, so repeated Initialize calls reuse the same request object.
			if( webAPI == null )
			{
				webAPI = new WebAPI();
			}
		}
	    
		//------------------------------------
		public void Clear()
		{
			if( webAPI != null )
			{
				// Pending request callbacks are dropped, so callers may never receive end.
				webAPI.RequestAllClear();
			}
			waitTimer.Clear();
		}

		//------------------------------------
		public void GetPrayerSkitEpisodes(int master_prayer_id, System.Action<List<SkitEpisodeInfo>> end)
		{
			if( isLocalDebug )
			{
				// Delayed by one second to imitate a server round trip.
				waitTimer.Start(1, _n => {
					List<WebAPIData.EpisodeList> data = Test.TestDefEpisodeList.GetPrayerEpisode(master_prayer_id);
					List<SkitEpisodeInfo> infos = new List<SkitEpisodeInfo>();
					foreach (var d in data)
					{
						infos.Add(new SkitEpisodeInfo(d));
					}
					if (end != null)
					{
						end.Invoke(infos);
					}
				});
			}
			else
			{
				List<SkitEpisodeInfo> infos = new List<SkitEpisodeInfo>();
				
				webAPI.EpisodeList(master_prayer_id, 99/*ALL*/);
				// Results are read from the static response data once all requests finish.
				webAPI.RequestAllEnd(()=>{
					foreach( var data in WebAPI._EpisodeListData.episode_list )
					{
						infos.Add(new SkitEpisodeInfo(data));
					}
					if( end != null )
					{
						end(infos);
					}
				});
			}
		}
		
		//------------------------------------
		public void GetSkitScript(int master_prayer_episode_id, System.Action<string> end)
		{
			if( isLocalDebug )
			{
				waitTimer.Start(1, _n => {
					string text = Test.TestTableUtil.GetSkitScript(master_prayer_episode_id);
					if (end != null)
					{
						end.Invoke(text);
					}
				});
			}
			else
			{
				webAPI.EpisodeGet(master_prayer_episode_id);
				webAPI.RequestAllEnd(()=>{
					if( end != null )
					{
						end(WebAPI._EpisodeGetData.episode_text);
					}
				});
			}
		}
		
		//------------------------------------
		public Dictionary<int,int> GetMemoryPieceNum()
		{
			if( isLocalDebug )
			{
				return new Dictionary<int, int>()
				{
					{1, 111},
					{2, 222},
					{3, 333},
					{4, 444},
					{5, 555},
				};
			}
			
			// 持っている欠片 ＝ UserData.
			Dictionary<int, int> pieceDic = new Dictionary<int, int>();
			// Keyed by piece type; if a type appears twice, the later entry's count wins.
			foreach( WebAPIData.MemoryPieceList d in UserData.userData.data.memory_piece_list )
			{
				pieceDic[d.memory_piece_type] = d.user_pieces;
			}
			return pieceDic;
		}

		//------------------------------------
		public WebAPIData.MasterPrayerList GetMasterPrayerList(int master_prayer_id)
		{
			if( isLocalDebug )
			{
				return Test.TestDefMasterPrayer.ByPrayerID(master_prayer_id);
			}
			// Linear search of cached master data; returns the first match or null if the id is
			// absent.
			foreach( var data in WebAPI._MasterPrayerData.master_prayer_list )
			{
				if( data.master_prayer_id == master_prayer_id )
				{
					return data;
				}
			}
			return null;
		}
	    
		//------------------------------------
		private WebAPI webAPI;
		private Prirerex.WaitTimerSecond waitTimer;
	}
}
