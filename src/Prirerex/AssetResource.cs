/*
 * Static entry point for the asset system. It lazily owns one ContainerFactory and one
 * ContainerLoader, tracks each AssetHolder it creates, and forwards failed container loads to
 * onLoadError. Initialize must complete successfully before paths can be converted or checked.
 */
using System;
using System.Collections.Generic;
using UnityEngine;



namespace Prirerex
{
public static class AssetResource {
	/// <summary>
	/// Reading containerLoader here creates both the factory and the loader, so the load-end
	/// subscription exists before any other use.
	/// </summary>
	static AssetResource() {
		assetHolderCollection = new Prirerex.AssetHolderCollection();
		containerLoader.onLoadEnd += OnContainerLoadEnd;
	}

	public static AssetResourceSetting		setting { get; private set; }

	/// <summary>
	/// If already initialized, this reports success immediately. Otherwise the state is reset and
	/// the setting is taken from the argument or the default resource file. isInitialized becomes
	/// true only when the factory reports ready. The setting is assigned before
	/// containerFactory.Initialize because that call reads it.
	/// </summary>
	public static void Initialize(AssetResourceSetting s = null, System.Action<bool> action = null) {
		if (isInitialized) {
			if(action != null) { action(true); }
			return;
		}
		Clear();

		setting = s;
		if (setting == null) {
			setting = AssetResourceSetting.MakeFromResourceFile("PrirerexAsset/LoadSetting");
		}

		containerFactory.Initialize();
		containerFactory.Ready((_ret) => {
		    if (_ret) { isInitialized = true; }
		    else { setting = null; }
		    if (action != null) { action(_ret); }
		});
	}

	public static event Action<string> onLoadError;

	public static bool   	isInitialized { get; private set; }

	public static void Clear() {
		ClearAllAsset();
		containerFactory.Clear();
		isInitialized = false;
		setting       = null;
	}

	/// <summary>
	/// Returns false before initialization, so no path conversion is attempted.
	/// </summary>
	public static bool IsLoaded(string assetpath) {
		if (isInitialized == false) { return false; }
		return containerLoader.IsLoaded(containerFactory.PathConvert(assetpath));
	}

	public static int  	loadRemainSize	      	{ get { return containerLoader.loadRemainSize; } }
	public static int  	loadRemainCount       	{ get { return containerLoader.loadRemainCount; } }

	public static AssetHolder MakeAssetHolder() {
		AssetHolder holder = new Prirerex.AssetHolder(containerLoader, containerFactory);
		assetHolderCollection.Add(holder);
		return holder;
	}

	/// <summary>
	/// Holders are cleared first so they release their container references before the loader
	/// destroys every container.
	/// </summary>
	public static void ClearAllAsset() {
		foreach (var holder in assetHolderCollection.ActiveAssetHolders()) {
			holder.Clear();
		}
		containerLoader.DestroyAllAssetContainer();
	}

	public static void LoadRetry() {
		containerLoader.Retry();
	}

	public static IEnumerable<Prirerex.AssetHolder> ActiveAssetHolders() {
		return assetHolderCollection.ActiveAssetHolders();
	}

    public static Prirerex.Asset.ContainerLoader   containerLoader {
        get {
		    if (containerLoaderPriv == null) { containerLoaderPriv = new Prirerex.Asset.ContainerLoader(containerFactory); }
		    return containerLoaderPriv;
        }
    }
    public static Prirerex.Asset.ContainerFactory  containerFactory {
        get {
		    if (containerFactoryPriv == null) { containerFactoryPriv = new Prirerex.Asset.ContainerFactory(); }
		    return containerFactoryPriv;
        }
    }

    public static Prirerex.AssetBundleCaching MakeAssetBundleCaching() {
        return new Prirerex.AssetBundleCaching(
            containerFactory.assetBundleContainerFactory.assetBundleTable,
            containerLoader);
    }

	static void OnContainerLoadEnd(Prirerex.Asset.ContainerLoader.LoadEndState state, string assetpath, string message) {
	    if (state == Prirerex.Asset.ContainerLoader.LoadEndState.Failure) {
	        if (onLoadError != null) { onLoadError(message); }
	    }
	}

	static Prirerex.Asset.ContainerFactory  	containerFactoryPriv;
	static Prirerex.Asset.ContainerLoader   	containerLoaderPriv;
	static Prirerex.AssetHolderCollection    assetHolderCollection = null;
}
}
