/*
 * Holds two parts of the container layer. ContainerDependency loads a directory path and every
 * ancestor directory through the ContainerLoader queue. It holds one reference to each finished
 * container, keyed by path, and fires its end action once every queued serial has reported back.
 * ContainerFactory routes each path to one of four per-source factories by its leading directory,
 * and converts logical paths by applying its prefix mapping before the chosen factory's own
 * conversion. Initialize must run before PathConvert, and it reads AssetResource.setting, so the
 * setting has to be assigned first.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;



namespace Prirerex.Asset
{
public class ContainerDependency {
    //----------------------------
    // 依存するコンテナの管理
    //----------------------------
	public ContainerDependency(ContainerLoader loader) {
		containerLoader = loader;
		addQueueSerial = new List<int>();
		containerMap = new Dictionary<string, Container>();
		nowLoading = false;
		assetPath = string.Empty;
	}

	/// <summary>
	/// Undoes any earlier Load. Queued entries that have not reported back are removed from the
	/// loader, and each container already received gives up the one reference this object added to
	/// it.
	/// </summary>
	public void Clear() {
		//まだ読み込んでいないコンテナはキャンセル
		foreach (int serial in addQueueSerial) {
			containerLoader.RemoveQueue(serial);
		}
		addQueueSerial.Clear();
		//コンテナをreleaseする
		foreach (Container cont in containerMap.Values) {
		    cont.Release();
		}
		containerMap.Clear();
		assetPath = string.Empty;
		endAction = null;
		nowLoading = false;
	}

	/// <summary>
	/// Any previously held containers are released first. Each ancestor prefix is queued with the
	/// same priority and with OnLoadEndContainer as its callback, and the returned serials are what
	/// OnLoadEndContainer counts down to decide completion.
	/// </summary>
	public void Load(string assetpath, int priority, Action endaction) {
		Clear();
		Log.Assert(PathUtil.IsAbsoluteDirectory(assetpath), "assetpath:{0}", assetpath);
		nowLoading = true;
		assetPath = assetpath;
		endAction = endaction;

		//AdditiveでLoadするリストをファイルパスから作る
		// ex. "/a/b/c/" -> "/a/", "/a/b/", "/a/b/c/"
		string[] arrPath = assetpath.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
		string str = "/";
		for (int i = 0; i < arrPath.Length; i++) {
			str = PathUtil.Combine(str, arrPath[i] + "/");
			int serial = containerLoader.AddQueue(str, priority, OnLoadEndContainer);
		    addQueueSerial.Add(serial);
		}
	}

	/// <summary>
	/// Shares the containers src already holds instead of loading them again, adding a reference to
	/// each so either object can Clear on its own. Entries src still has queued are not copied, and
	/// nowLoading stays false from Clear.
	/// </summary>
	public void LoadFromContainerDependency(ContainerDependency src) {
		if (src == this) { return; }
		Clear();
		assetPath = src.assetPath;
		foreach (KeyValuePair<string, Container> kv in src.containerMap) {
		    kv.Value.AddRef();
		    containerMap[kv.Key] = kv.Value;
		}
	}

	public bool nowLoading {get; private set;}
	public string assetPath {get; private set;}

	/// <summary>
	/// Returns null for a path that is not held. It asserts while a load is running, because the
	/// map is incomplete until every serial has reported.
	/// </summary>
	public Container GetContainer(string assetpath) {
		Log.Assert(nowLoading == false, "ロード中です");
		Container ret = null;
		containerMap.TryGetValue(assetpath, out ret);
		return ret;
	}

	public bool Contains(string assetpath) {
		return GetContainer(assetpath) != null;
	}

	/// <summary>
	/// The reference is added before the container is stored, so that the Release in Clear balances
	/// it. The end action is detached before it runs, so a Load started from inside the callback
	/// keeps its own new end action.
	/// </summary>
	void OnLoadEndContainer(int serial, string assetpath, Container container) {
		addQueueSerial.Remove(serial);

		container.AddRef();
		containerMap[assetpath] = container;

		if (addQueueSerial.Count == 0) {
			nowLoading = false;
			if (endAction != null) {
				var action = endAction;
				endAction = null;
				action();
			}
		}
	}

	ContainerLoader containerLoader;
	List<int> addQueueSerial;
    Dictionary<string, Container> containerMap;
	Action endAction;
}


public class ContainerFactory {
    //-------------------------------
    // 各種アセット読み込みファクトリ
    //-------------------------------
    public ResourceContainerFactory   	resourceContainerFactory { get; private set; }
    public AssetBundleContainerFactory 	assetBundleContainerFactory { get; private set; }
    public UnityFileContainerFactory  	unityFileContainerFactory { get; private set; }
    public HttpFileContainerFactory     httpFileContainerFactory { get; private set; }

    private PathMapping pathMapping;
    private bool isInitialized;

	public ContainerFactory() {
		pathMapping = new PathMapping();
		assetBundleContainerFactory = new AssetBundleContainerFactory(this);
		resourceContainerFactory = new ResourceContainerFactory(this);
		unityFileContainerFactory = new UnityFileContainerFactory(this);
		httpFileContainerFactory = new HttpFileContainerFactory(this);
		Clear();
	}

    /// <summary>
    /// Registers the "/Archive/" alias to the mapping path chosen by the current setting, then
    /// initializes each source factory.
    /// </summary>
    public void Initialize() {
		isInitialized = true;
		pathMapping.AddMapping("/Archive/", AssetResource.setting.mappingPath);
		resourceContainerFactory.Initialize();
		assetBundleContainerFactory.Initialize();
		unityFileContainerFactory.Initialize();
		httpFileContainerFactory.Initialize();
    }

    /// <summary>
    /// Readiness is delegated to whichever factory the "/Archive/" alias resolves to, so only that
    /// source is checked.
    /// </summary>
    public void Ready(Action<bool> action) {
        string assetpath = PathConvert("/Archive/");
        IIndividualContainerFactory fact = GetIndividualContainerFactoryFromPath(assetpath);
        fact.Ready(action);
    }

    public void Clear() {
	    isInitialized = false;
	    resourceContainerFactory.Clear();
        pathMapping.Clear();
		assetBundleContainerFactory.Clear();
		unityFileContainerFactory.Clear();
		httpFileContainerFactory.Clear();
    }

    /// <summary>
    /// A path under "/Archive/" is first rewritten by the mapping added in Initialize. The
    /// rewritten prefix then selects the factory whose PathConvert finishes the conversion.
    /// </summary>
    public string PathConvert(string path) {
        Log.Assert(isInitialized, "ContainerFactoryの初期化がされていません");
        //パスのマッピング
        path = pathMapping.Convert(path);
        path = GetIndividualContainerFactoryFromPath(path).PathConvert(path);
        return path;
    }

    /// <summary>
    /// ContainerSize and MakeContainer pick the factory from the path as given, so callers pass
    /// paths that have already been run through PathConvert.
    /// </summary>
    public int ContainerSize(string path) {
        return GetIndividualContainerFactoryFromPath(path).ContainerSize(path);
    }

    public Container MakeContainer(string path) {
        return GetIndividualContainerFactoryFromPath(path).MakeContainer(path);
    }

    /// <summary>
    /// Prefixes are tested in a fixed order and the first match wins. A path under none of them is
    /// logged as an error and yields null.
    /// </summary>
    private IIndividualContainerFactory GetIndividualContainerFactoryFromPath(string path) {
        if (PathUtil.IsParentDirectory("/AssetBundle/", path)) {
            return assetBundleContainerFactory;
        }
        if (PathUtil.IsParentDirectory("/Resources/", path)) {
            return resourceContainerFactory;
        }
        if (PathUtil.IsParentDirectory("/UnityFile/", path)) {
            return unityFileContainerFactory;
        }
        if (PathUtil.IsParentDirectory("/HttpFile/", path)) {
            return httpFileContainerFactory;
        }
		Log.Error("アセットのタイプを特定できません。AssetResource.Initialize()が実行されていない可能性があります。 path:{0}", path);
        return null;
    }
}
}
