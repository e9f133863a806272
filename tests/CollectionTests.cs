// Job 19, the collections: WCollectionStage's calls (/album/warrior/list, /album/warrior/sacrifice), PrayerRelationTask's
// data (PRRelationData: /album/prayer/list and the episode table) and PrayerCollection with its flags in PlayerPrefs.
using Game;
using UnityEngine;
using Xunit;
using static HomeTests;

public class CollectionTests : MapTest
{
	[Fact]
	public void TheAlbumsAndTheRelationDataComeFromTheServer()
	{
		Call(api => { api.AlbumWarriorList(0, 1000); api.AlbumWarriorSacrifice(1, 0, 100); });
		Assert.Equal(1, Assert.Single(WebAPI._AlbumWarriorListData.album_list).warrior_type);
		Assert.NotNull(WebAPI._AlbumWarriorSacrificeData.sacrifice_list);

		bool ready = false;
		PRRelationData relation = new PRRelationData();
		relation.Initialize(() => ready = true);
		Assert.True(RunUntil(() => ready, 300));
		// The album has prayers 1 to 3 at evolution 0: episode 1 (prayers 1, 2 at 0) is complete, episode 2 (at 1) is not.
		Assert.True(relation.HasPrayer(1, 0));
		Assert.False(relation.HasPrayer(1, 1));
		Assert.True(relation.IsCompleteEpisode(1));
		Assert.False(relation.IsCompleteEpisode(2));
		Assert.Equal("出会い", relation.GetEpisodeTitle(1));
		Assert.Equal(3, relation.GetEpisodePrayer(2, 1).master.master_prayer_id);
	}

	[Fact]
	public void TheCollectionFillsAlbumGapsAndKeepsItsSeenFlagsInPlayerPrefs()
	{
		PrayerCollection.MakeCollection(WebAPI._AlbumPrayerListData);
		// Prayer 3 is number 3 of its group: numbers 1 and 2 are blank slots.
		var group3 = PrayerCollection.GetCollection(3);
		Assert.Equal(new[] { 1, 2, 3 }, group3.ConvertAll(i => i.album_no));
		Assert.Null(group3[0].master);
		Assert.True(group3[2].get_flag && group3[2].new_flag);

		PrayerCollection.GetCollection(1)[0].look_flag = true;
		PrayerCollection.SaveCollection();
		PrayerCollection.MakeCollection(WebAPI._AlbumPrayerListData);
		Assert.False(PrayerCollection.GetCollection(1)[0].new_flag);
		Assert.True(PrayerCollection.GetCollection(3)[2].new_flag);

		// Flags saved under another album version are not used.
		PlayerPrefs.SetInt("prayer_album_version", 0);
		PrayerCollection.MakeCollection(WebAPI._AlbumPrayerListData);
		Assert.True(PrayerCollection.GetCollection(1)[0].new_flag);
	}
}
