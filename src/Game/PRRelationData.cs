using System;
using System.Collections.Generic;
using WebAPIData;

namespace Game
{
	/// <summary>
	/// The data of the prayer relation screen: which prayers (and up to which evolution) the user
	/// has met, and the episodes of the episode table, complete when all their prayers are met.
	/// </summary>
	public class PRRelationData
	{
		/// <summary>
		/// Highest evolution met, by master prayer id.
		/// </summary>
		Dictionary<int, int> ownedEvolution;

		public PRRelationData()
		{
			this.ownedEvolution = new Dictionary<int, int>();
		}

		/// <summary>
		/// Loads the user's prayer album from the server and the episode table, then calls end.
		/// </summary>
		public void Initialize(Action end)
		{
			WebAPI api = new WebAPI();
			api.AlbumPrayerList(0, 1000);
			api.RequestAllEnd(() => {
				this.SetPrayerDataFromAlbumList(WebAPI._AlbumPrayerListData.album_list);
				PREpisodeUtil.Initialize(end);
			});
		}

		/// <summary>
		/// The prayers met are those of the album list.
		/// </summary>
		public void SetPrayerDataFromAlbumList(List<PrayerAlbumList> albumlist)
		{
			this.ownedEvolution.Clear();
			foreach (PrayerAlbumList one in albumlist)
			{
				this.SetOwned(one.master_prayer_id, one.prayer_evolution_level);
			}
		}

		/// <summary>
		/// The prayers met are the given ones; the episode table must be loaded already.
		/// </summary>
		public void InitializeFromPrayerData(List<PRPrayerInfo> prayers)
		{
			this.ownedEvolution.Clear();
			foreach (PRPrayerInfo one in prayers)
			{
				this.SetOwned(one.master.master_prayer_id, one.evolutionLevel);
			}
		}

		/// <summary>
		/// For debugging without the server: every prayer of the master is met at every evolution.
		/// </summary>
		public void InitializeFromLocalData(Action end)
		{
			this.ownedEvolution.Clear();
			foreach (MasterPrayerList master in GeneDB.MasterPrayer.table)
			{
				this.SetOwned(master.master_prayer_id, master.prayer_evolution_level_max);
			}
			PREpisodeUtil.Initialize(end);
		}

		public void Clear()
		{
			this.ownedEvolution.Clear();
		}

		void SetOwned(int master_prayer_id, int evolution)
		{
			int old;
			if (!this.ownedEvolution.TryGetValue(master_prayer_id, out old) || old < evolution)
			{
				this.ownedEvolution[master_prayer_id] = evolution;
			}
		}

		/// <summary>
		/// A prayer met at an evolution has also been met at the lower ones.
		/// </summary>
		public bool HasPrayer(int master_prayer_id, int evolution)
		{
			int owned;
			return this.ownedEvolution.TryGetValue(master_prayer_id, out owned) && owned >= evolution;
		}

		public PRPrayerInfo GetPrayerInfo(int master_prayer_id, int evolution)
		{
			return new PRPrayerInfo(GeneDB.MasterPrayer.ByPrayerID(master_prayer_id), evolution);
		}

		/// <summary>
		/// Every evolution of the prayer, from 0 to its highest.
		/// </summary>
		public PRPrayerInfo[] GetPrayerEvolutions(int master_prayer_id)
		{
			MasterPrayerList master = GeneDB.MasterPrayer.ByPrayerID(master_prayer_id);
			PRPrayerInfo[] list = new PRPrayerInfo[master.prayer_evolution_level_max + 1];
			for (int i = 0; i < list.Length; i++)
			{
				list[i] = new PRPrayerInfo(master, i);
			}
			return list;
		}

		static int[] EpisodePrayerIDs(PRDefEpisode.Row row)
		{
			return new int[] {
				row.prayerID1, row.prayerID2, row.prayerID3, row.prayerID4, row.prayerID5,
				row.prayerID6, row.prayerID7, row.prayerID8, row.prayerID9, row.prayerID10,
			};
		}

		/// <summary>
		/// An episode is complete when every prayer in it has been met at the episode's evolution.
		/// </summary>
		public bool IsCompleteEpisode(int episodeid)
		{
			PRDefEpisode.Row row = PRDefEpisode.ByEpisodeID(episodeid);
			if (row == null)
			{
				return false;
			}
			foreach (int id in EpisodePrayerIDs(row))
			{
				if (id != 0 && !this.HasPrayer(id, row.evolution))
				{
					return false;
				}
			}
			return true;
		}

		public string GetEpisodeTitle(int episodeid)
		{
			PRDefEpisode.Row row = PRDefEpisode.ByEpisodeID(episodeid);
			return row != null ? row.episodeTitle : string.Empty;
		}

		public string GetEpisodeText(int episodeid)
		{
			PRDefEpisode.Row row = PRDefEpisode.ByEpisodeID(episodeid);
			return row != null ? row.episodeText : string.Empty;
		}

		/// <summary>
		/// The index-th prayer (from 0) of the episode at its evolution; null when there is none.
		/// </summary>
		public PRPrayerInfo GetEpisodePrayer(int episodeid, int index)
		{
			PRDefEpisode.Row row = PRDefEpisode.ByEpisodeID(episodeid);
			if (row == null)
			{
				return null;
			}
			int[] ids = EpisodePrayerIDs(row);
			if (index < 0 || index >= ids.Length || ids[index] == 0)
			{
				return null;
			}
			return this.GetPrayerInfo(ids[index], row.evolution);
		}
	}
}
