// Asset bundles: AssetResourceControl reads the bundle table from the server stand-in (resource
// AssetBundleDirectoryURL), AssetBundleCaching downloads the bundles it lists into the cache, and
// AssetBundleContainer loads their assets decrypted; after the title every asset folder loads from them.
// AssetBundleCachingTask asks before the download and offers Retry when a bundle fails.
using System.Linq;
using Game;
using Prirerex;
using Prirerex.Asset;
using UnityEngine;
using Xunit;

public class AssetBundleTests : GameTest
{
	public AssetBundleTests()
	{
		AssetResourceControl.Clear();
	}

	public override void Dispose()
	{
		server.BundleFailures = 0;
		AssetResourceControl.Clear();
		base.Dispose();
	}

	static void Initialize()
	{
		bool ready = false;
		AssetResourceControl.Initialize(() => ready = true);
		Assert.True(RunUntil(() => ready, 300), "no bundle table from the server that resources/AssetBundleDirectoryURL.txt names");
	}

	static int Collect(AssetBundleCaching caching)
	{
		bool collected = false;
		caching.CollectDownloadList(() => collected = true);
		Assert.True(RunUntil(() => collected, 300));
		return caching.downloadListCount;
	}

	static int TableSize
	{
		get { return AssetResource.containerFactory.assetBundleContainerFactory.assetBundleTable.tableSize; }
	}

	static AssetBundleCaching.DownloadStatus Download(AssetBundleCaching caching)
	{
		AssetBundleCaching.DownloadStatus? status = null;
		caching.StartDownload(s => status = s);
		Assert.True(RunUntil(() => status != null, 300));
		return status.Value;
	}

	// The dialog of the caching screen (CachingUI) that has the given button showing.
	static MessageDialog Asked(string button)
	{
		MessageDialog dialog = null;
		Assert.True(RunUntil(() => (dialog = Object.FindObjectsOfType<MessageDialog>().SingleOrDefault(d => d.transform.Find(button).gameObject.activeSelf)) != null, 300), button);
		Assert.Equal("CachingUI(Clone)", dialog.GetComponentInParent<LoadingUI>().name);
		return dialog;
	}

	[Fact]
	public void TheCachingTaskAsksDownloadsRetriesAFailedBundleAndTheAssetsLoadDecrypted()
	{
		// TitleTask moves to AssetBundleCachingTask once the bundle table is read; it has bundles to download.
		Root.Initialize();
		PlayerLoop.Run(3);
		Initialize();
		Assert.Equal(MappingType.AssetBundle, AssetResource.setting.mappingType);
		Prirerex.TaskRootNode tree = Root.Get().taskRootNode;
		tree.GetChild<AssetBundleCachingTask>().SetCurrentTo(tree.GetChild<HomeTask>());
		MessageDialog confirm = Asked("ButtonCancel");
		LoadingUI ui = confirm.GetComponentInParent<LoadingUI>();
		Assert.True(ui.transform.Find("Progress").gameObject.activeSelf);

		// The first bundle fails all the loader's tries: the error dialog offers the title or Retry.
		server.BundleFailures = 3;
		confirm.transform.Find("ButtonOK").GetComponent<UIEventListener>().onClick(null);
		MessageDialog failed = Asked("ButtonRetry");
		Assert.Equal("通信エラーによりデータダウンロードができません。", failed.text);
		Assert.Equal(0, server.BundleFailures);
		failed.transform.Find("ButtonRetry").GetComponent<UIEventListener>().onClick(null);
		Assert.True(RunUntil(() => Application.requestedLevels.Contains("homemain"), 600), "HomeTask");
		Assert.Equal(1f, ui.progress);
		Assert.Equal(0, Collect(AssetResource.MakeAssetBundleCaching()));

		AssetHolder holder = AssetResource.MakeAssetHolder();
		holder.AddLoadAsset(DefEtcSetting.Path);
		bool loaded = false;
		holder.StartLoadAsset(() => loaded = true);
		// The bundle is decrypted on a worker thread, which the frames do not wait for.
		Assert.True(RunUntil(() => loaded, 3000));
		DefEtcSetting.Initialize(holder);
		Assert.Equal(1f, DefEtcSetting.skitLoadingWaitSecond);
	}

	[Fact]
	public void CachedBundlesAreListedAgainOnlyWhenTheirVersionRises()
	{
		Initialize();
		AssetBundleCaching caching = AssetResource.MakeAssetBundleCaching();
		Collect(caching);
		Assert.Equal(AssetBundleCaching.DownloadStatus.Success, Download(caching));
		Assert.Equal(0, Collect(caching));

		AssetResource.containerFactory.assetBundleContainerFactory.assetBundleTable.GetFileDataAt(0).version++;
		Assert.Equal(1, Collect(caching));
	}

	[Theory]
	[InlineData(1, false)]
	[InlineData(0, true)]
	public void AnOldCacheVersionCleansTheCacheAtTheNextStart(int cacheVersion, bool listedAgain)
	{
		Initialize();
		AssetBundleCaching caching = AssetResource.MakeAssetBundleCaching();
		Collect(caching);
		Assert.Equal(AssetBundleCaching.DownloadStatus.Success, Download(caching));

		AssetResourceControl.Clear();
		PlayerPrefs.SetInt("AssetBundleCacheVersion", cacheVersion);
		Initialize();
		Assert.Equal(listedAgain ? TableSize : 0, Collect(AssetResource.MakeAssetBundleCaching()));
		Assert.Equal(1, PlayerPrefs.GetInt("AssetBundleCacheVersion", 0));
	}

	[Fact]
	public void AfterTheTitleTheHomesAssetsAndTheActionTablesLoadFromTheBundles()
	{
		// The title's login chain, as its scene button starts it, for a user past the tutorial.
		Root.Initialize(typeof(TitleTask));
		PlayerLoop.Run(3);
		Assert.True(LoginTests.Login());
		server.FindUser(WebAPI.user_unique_name).tutorial_no = 5;
		LoginTests.TitleToNextScene(Root.SceneType.homemain);
		Assert.Equal(MappingType.AssetBundle, AssetResource.setting.mappingType);

		// The home's scene root, which HomeTask loads through HomeStage.WebLoad: the friend and kokoroe views' folders,
		// and once the lists are in, the first prayer's voices.
		TempleTests.Home();
		Assert.True(RunUntil(() => Root.Get().taskRootNode.currentTask is HomeTask, 3000), "HomeTask");
		Assert.NotNull(FriendAchievementList.asset.GetObject<Prirerex.Dialog>("/Archive/Data/Kokoroe/KokoroeDialog"));
		Assert.False(string.IsNullOrEmpty(GeneAsset.FirstPrayerVoiceText(5010)));

		// An action-part table, read from its bundle by the title's ActionTableUtil.Initialize.
		Assert.Equal("Stage1", ValriNex.DefStage.ByStageID("STAGE1").sceneName);
		// No error but that of the server calls' wait dialog, which WebAPI hides where it was not shown, and HomeTask's
		// look for a gacha layer to remove.
		Assert.All(errors.ToString().Split(System.Environment.NewLine, System.StringSplitOptions.RemoveEmptyEntries),
			line => Assert.Matches("みつからない path:(Dialog parent:/DialogCamera|NewGachaDialog\\(Clone\\))$", line));
		ValriNex.ActionTableUtil.Clear();
	}

	// An asset asked for while the table reloads waits for the table; a failed reload keeps it waiting, and the
	// next load that succeeds brings it in.
	[Fact]
	public void AnAssetWaitingThroughAFailedTableLoadLoadsAfterTheNextLoad()
	{
		Initialize();
		AssetBundleContainerFactory factory = AssetResource.containerFactory.assetBundleContainerFactory;
		string url = factory.assetBundleDirectoryURL;
		bool? tableLoaded = null;
		factory.assetBundleDirectoryURL = "http://127.0.0.1:1/AssetBundle/";    // no server there
		factory.assetBundleTable.Load(ok => tableLoaded = ok);
		AssetHolder holder = AssetResource.MakeAssetHolder();
		holder.AddLoadAsset(DefEtcSetting.Path);
		bool loaded = false;
		holder.StartLoadAsset(() => loaded = true);
		Assert.True(RunUntil(() => tableLoaded == false, 300));

		factory.assetBundleDirectoryURL = url;
		factory.assetBundleTable.Load(ok => tableLoaded = ok);
		Assert.True(RunUntil(() => tableLoaded == true, 300));
		Assert.True(RunUntil(() => loaded, 3000));
	}

	// Bytes that do not decrypt (a cut or corrupt bundle) end the worker's decrypt with no bytes, which the container
	// reports as a failed load, instead of an exception on the worker thread.
	[Fact]
	public void BytesThatDoNotDecryptEndWithNoBytes()
	{
		bool called = false;
		byte[] result = new byte[1];
		new AssetBundleDecryptAsync().Decrypt(new byte[] { 1, 2, 3 }, bytes => { called = true; result = bytes; });
		Assert.True(RunUntil(() => { System.Threading.Thread.Sleep(1); return called; }, 600));
		Assert.Null(result);
	}
}
