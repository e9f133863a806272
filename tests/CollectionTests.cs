// The collections: WCollectionTask brings in WCollectionStage, whose own list (/album/warrior/list), job page
// (Character/WarriorDescription.csv) and sacrifice history (/album/warrior/sacrifice) show what the server holds;
// PrayerRelationTask loads its data (/album/prayer/list and the episode table) before its scenes; PrayerCollection,
// made by the master load, keeps its seen flags in PlayerPrefs.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Game;
using Prirerex;
using UnityEngine;
using Xunit;

public class CollectionTests : MapTest
{
	// The children of the collection scene's root that the stage's pages look up (the main page first, as its lookups
	// of "warrior/warriorN" find it before the job page's).
	static string[] CollectionScene()
	{
		var children = new List<string>();
		for (int i = 1; i <= 7; i++)
		{
			children.AddRange(new[] { "wcollection/warrior/warrior" + i + ":UITexture", "wcollection/warrior/warrior" + i + ":UIButton", "wcollection/level/after/" + i + "/Label:UILabel" });
		}
		children.AddRange(new[] { "wcollection/btn_main/btn_home:UIButton", "wcollection/btn_main/btn_return:UIButton",
			"wcollection/scrificecnt/Label_cnt:UILabel", "wcollection/complete", "job/info/jobinfo:UILabel", "job/info/level_cnt:UILabel",
			"job/info/label_cnt:UILabel", "job/info/job:UISprite", "job/info/complete", "job/jobgene/gene_left:UISprite",
			"job/jobgene/gene_right:UISprite", "job/jobgene/label_left:UILabel", "job/jobgene/label_right:UILabel",
			"job/btn_main/btn_home:UIButton", "job/btn_main/btn_return:UIButton", "job/btn_sacrificehistory:UIButton",
			"sacrificehistory/scrificecnt/Label:UILabel", "sacrificehistory/scrificecnt/Label_cnt:UILabel", "sacrificehistory/list",
			"sacrificehistory/scrificecnt_0", "sacrificehistory/btn_main/btn_home:UIButton", "sacrificehistory/btn_main/btn_return:UIButton" });
		for (int i = 1; i <= 7; i++)
		{
			children.AddRange(new[] { "job/info/prm/warrior" + i, "job/warrior/warrior" + i + ":UITexture" });
		}
		for (int i = 0; i < 5; i++)
		{
			children.Add("job/info/icon/" + i + "/charface:UITexture");
		}
		return children.Select(c => "UI Root/UI Main/" + c).ToArray();
	}

	[Fact]
	public void TheWarriorCollectionShowsTheAlbumItsJobsAndTheirSacrifices()
	{
		// As HomeStage's menu moves to it: the task asks for its scene, whose root reports its load.
		TaskRootNode tree = Root.Get().taskRootNode;
		tree.GetChild<FadeTask>().SetCurrentTo(tree.GetChild<WCollectionTask>());
		Assert.True(RunUntil(() => Application.requestedLevels.Contains("wcollection"), 120));
		GameObject stage = SceneRoot<WCollectionStage>("WCollection", CollectionScene()).gameObject;
		Assert.True(RunUntil(() => tree.currentTask is WCollectionTask, 300));

		// The types in the album are lit and open their job page; the others stay dark and closed.
		var owned = WebAPI._AlbumWarriorListData.album_list;
		for (int i = 1; i <= 7; i++)
		{
			bool has = owned.Any(a => a.warrior_type == i);
			Assert.Equal(has, Util.FindAndGetComponent<UIButton>(stage, "wcollection/warrior/warrior" + i).isEnabled);
			Assert.Equal(has ? 1f : 0.5f, Util.FindAndGetComponent<UITexture>(stage, "wcollection/warrior/warrior" + i).color.r);
		}
		WebAPIResponse.HomeInfoData home = WebAPI._HomeInfoData;
		Assert.Equal(home.warrior_type1_level.ToString(), Text(stage, "wcollection/level/after/1/Label"));
		Assert.Equal(home.total_sacrifice_warrior_num.ToString(), Text(stage, "scrificecnt/Label_cnt"));
		Assert.False(Util.Find(stage, "wcollection/complete").activeSelf);

		// Type 1's job page: its description, the experience still needed, the album's attributes lit.
		Press(stage, "wcollection/warrior/warrior1");
		Assert.Equal("剣を手に先陣を切る戦士。", Text(stage, "job/info/jobinfo"));
		Assert.Equal((home.warrior_type1_experience_next - home.warrior_type1_experience).ToString(), Text(stage, "job/info/label_cnt"));
		for (int a = 0; a < 5; a++)
		{
			bool has = owned.Any(o => o.warrior_type == 1 && o.warrior_attribute == a);
			Assert.Equal(has ? 1f : 0.17f, Util.FindAndGetComponent<UITexture>(stage, "job/info/icon/" + a + "/charface").color.r);
		}
		// No warrior of the type has been sacrificed yet (level 1, no experience): its history is closed.
		Assert.False(Util.FindAndGetComponent<UIButton>(stage, "job/btn_sacrificehistory").isEnabled);

		// What the history button does once one has: the type's sacrifices from the server, none here.
		typeof(WCollectionStage).GetMethod("NextWarriorSacrificeList", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(stage.GetComponent<WCollectionStage>(), new object[] { 1 });
		Assert.True(RunUntil(() => Util.Find(stage, "UI Main/sacrificehistory").activeSelf && !Util.Find(stage, "UI Main/job").activeSelf, 300));
		Assert.Equal("これまでに生け贄になった剣の者の数", Text(stage, "sacrificehistory/scrificecnt/Label"));
		Assert.Equal(WebAPI._AlbumWarriorSacrificeData.total.ToString(), Text(stage, "sacrificehistory/scrificecnt/Label_cnt"));
		Assert.True(Util.Find(stage, "sacrificehistory/scrificecnt_0").activeSelf);

		// Home: the task leaves for HomeTask and the stage, destroyed, saves the prayer album's flags.
		Press(stage, "sacrificehistory/btn_main/btn_home");
		Assert.True(RunUntil(() => stage == null, 300));
		Assert.IsType<HomeTask>(tree.taskTransitionInfo.nextCurrent);
		Assert.Equal(1, PlayerPrefs.GetInt("prayer_album_version", 0));
		Assert.DoesNotContain(errors.ToString().Split('\n'), l => l.StartsWith("[") && !l.Contains("path:Dialog parent:/DialogCamera"));
	}

	[Fact]
	public void TheRelationTaskLoadsTheAlbumAndEpisodesBeforeItsScene()
	{
		// As HomeStage's menu moves to it; under the Resources mapping its scene is asked for and not loaded.
		TaskRootNode tree = Root.Get().taskRootNode;
		PrayerRelationTask task = tree.GetChild<PrayerRelationTask>();
		tree.GetChild<FadeTask>().SetCurrentTo(task);
		Assert.True(RunUntil(() => AssetResourceSceneLoader.GetCurrent()?.sceneAssetPath == PrayerRelationTask.PrayerRelationUIAssetPath, 300));

		// The album has prayers 1 to 3 at evolution 0: episode 1 (prayers 1, 2 at 0) is complete, episode 2 (at 1) is not.
		var relation = (PRRelationData)typeof(PrayerRelationTask).GetField("relationData", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(task);
		Assert.True(relation.HasPrayer(1, 0));
		Assert.False(relation.HasPrayer(1, 1));
		Assert.True(relation.IsCompleteEpisode(1));
		Assert.False(relation.IsCompleteEpisode(2));
		Assert.Equal("出会い", relation.GetEpisodeTitle(1));
		Assert.Equal(3, relation.GetEpisodePrayer(2, 1).master.master_prayer_id);
	}

	// The master load (/album/prayer/list) makes the collection, as the title does.
	void MasterLoad()
	{
		bool loaded = false;
		new WebAPI().MastarLoad(() => loaded = true);
		Assert.True(RunUntil(() => loaded, 300));
	}

	[Fact]
	public void TheCollectionFillsAlbumGapsAndKeepsItsSeenFlagsInPlayerPrefs()
	{
		MasterLoad();
		// Prayer 3 is number 3 of its group: numbers 1 and 2 are blank slots.
		var group3 = PrayerCollection.GetCollection(3);
		Assert.Equal(new[] { 1, 2, 3 }, group3.ConvertAll(i => i.album_no));
		Assert.Null(group3[0].master);
		Assert.True(group3[2].get_flag && group3[2].new_flag);

		PrayerCollection.GetCollection(1)[0].look_flag = true;
		PrayerCollection.SaveCollection();
		MasterLoad();
		Assert.False(PrayerCollection.GetCollection(1)[0].new_flag);
		Assert.True(PrayerCollection.GetCollection(3)[2].new_flag);

		// Flags saved under another album version are not used.
		PlayerPrefs.SetInt("prayer_album_version", 0);
		MasterLoad();
		Assert.True(PrayerCollection.GetCollection(1)[0].new_flag);
	}
}
