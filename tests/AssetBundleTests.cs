// Job 23, asset bundles: AssetResourceControl reads the bundle table from the server stand-in (resource
// AssetBundleDirectoryURL), AssetBundleCaching downloads the bundles it lists into the cache, and
// AssetBundleContainer loads their assets decrypted.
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

	static AssetBundleCaching.DownloadStatus Download(AssetBundleCaching caching)
	{
		AssetBundleCaching.DownloadStatus? status = null;
		caching.StartDownload(s => status = s);
		Assert.True(RunUntil(() => status != null, 300));
		return status.Value;
	}

	[Fact]
	public void BundlesOfTheServersTableAreCachedAndTheirAssetsLoadDecrypted()
	{
		Initialize();
		Assert.Equal(MappingType.AssetBundle, AssetResource.setting.mappingType);

		// As AssetBundleCachingTask does it.
		AssetBundleCaching caching = AssetResource.MakeAssetBundleCaching();
		Assert.Equal(5, Collect(caching));
		Assert.Equal(AssetBundleCaching.DownloadStatus.Success, Download(caching));
		Assert.Equal(1f, caching.progress);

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
	[InlineData(1, 0)]
	[InlineData(0, 5)]
	public void AnOldCacheVersionCleansTheCacheAtTheNextStart(int cacheVersion, int listed)
	{
		Initialize();
		AssetBundleCaching caching = AssetResource.MakeAssetBundleCaching();
		Collect(caching);
		Assert.Equal(AssetBundleCaching.DownloadStatus.Success, Download(caching));

		AssetResourceControl.Clear();
		PlayerPrefs.SetInt("AssetBundleCacheVersion", cacheVersion);
		Initialize();
		Assert.Equal(listed, Collect(AssetResource.MakeAssetBundleCaching()));
		Assert.Equal(1, PlayerPrefs.GetInt("AssetBundleCacheVersion", 0));
	}
}
