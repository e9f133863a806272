/*
 * Collects the asset directories a caller needs, loads each one through its own
 * ContainerDependency, and looks up assets in the containers those dependencies hold. The sequence
 * is AddLoadAsset any number of times, then StartLoadAsset with a completion action; lookups are
 * valid once no dependency is still loading. Holders can share already loaded containers through
 * LoadFromAssetHolder, and Clear releases everything this holder references.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;



namespace Prirerex
{
public class AssetHolder {
	public AssetHolder(Prirerex.Asset.ContainerLoader loader, Prirerex.Asset.ContainerFactory factory) {
		Log.Assert(loader != null, "factory is null");
		containerLoader = loader;
		containerFactory = factory;
		dependencyList = new List<Prirerex.Asset.ContainerDependency>();
		loadAssetPathList = new List<PathEntry>();
		loadEnd = null;
	}

	public void Clear() {
		dependencyList.ForEach((_d) => { _d.Clear(); });
		dependencyList.Clear();
		loadAssetPathList.Clear();
		loadEnd = null;
	}

	public void AddLoadAsset(string path) {
		AddLoadAsset(path, 0);
	}

	/// <summary>
	/// The path is converted first, and a file path is reduced to its directory, because loading
	/// works per directory container. Duplicates merge and keep the larger priority: adding a
	/// directory with 1 and then with 5 leaves one entry at 5.
	/// </summary>
	public void AddLoadAsset(string path, int priority) {
		Log.Assert(nowLoading == false, "ロード中です");
		Log.Assert(Prirerex.Asset.PathUtil.IsAbsolutePath(path), "\"/\"から始まるパスを指定してください path:{0}", path);

		path = containerFactory.PathConvert(path);
		if (Prirerex.Asset.PathUtil.IsDirectory(path) == false) {
			//ディレクトリパスじゃなかったらファイルパスだと判定しディレクトリパスに変更
			path = Prirerex.Asset.PathUtil.GetDirectory(path);
		}
		//既に依存しているコンテナだったらロードは行わない。
		if (dependencyList.Exists((_d) => _d.Contains(path))) { return; }

		PathEntry entry = loadAssetPathList.Find((_ent) => _ent.path == path);
		if (entry != null) {
			//より優先度が高いほうを採用
			if (entry.priority < priority) { entry.priority = priority; }
			return;
		}
		loadAssetPathList.Add(new PathEntry(path, priority));
	}

	/// <summary>
	/// Entries already held by a dependency are dropped first, since LoadFromAssetHolder may have
	/// added dependencies after an entry was queued. With nothing left, the action runs
	/// immediately. Otherwise each entry gets its own dependency, and the action runs when the last
	/// of them finishes.
	/// </summary>
	public void StartLoadAsset(System.Action action) {
		Log.Assert(nowLoading == false, "ロード中です");

		loadEnd = action;
		loadAssetPathList.RemoveAll((_ent) => dependencyList.Exists((_d) => _d.Contains(_ent.path)));
		if (loadAssetPathList.Count == 0) {
			//ロード対象アセットが無いので終了
			InvokeLoadEnd();
			return;
		}

		PathEntry[] array = loadAssetPathList.ToArray();
		loadAssetPathList.Clear();

		foreach (PathEntry entry in array) {
			Prirerex.Asset.ContainerDependency con = new Prirerex.Asset.ContainerDependency(containerLoader);
			dependencyList.Add(con);
			con.Load(entry.path, entry.priority, OnLoadEndAssetContainer);
		}
	}

	/// <summary>
	/// Copies only those dependencies whose root path this holder does not already contain; each
	/// copy shares the containers of src through extra references.
	/// </summary>
	public void LoadFromAssetHolder(AssetHolder src) {
		Log.Assert(src != null, "srcがnull");
		Log.Assert(nowLoading == false, "ロード中です");
		if (src == this) { return; }

		foreach (var srcd in src.dependencyList) {
		    if (dependencyList.Exists((_d) => _d.Contains(srcd.assetPath))) { continue; }
			Prirerex.Asset.ContainerDependency con = new Prirerex.Asset.ContainerDependency(containerLoader);
			dependencyList.Add(con);
			con.LoadFromContainerDependency(srcd);
		}
	}

	/// <summary>
	/// Dependencies still loading are cleared and removed, while finished ones stay. The completion
	/// action is discarded, so it never runs.
	/// </summary>
	public void LoadCancel() {
		if (nowLoading == false) { return; }

		loadEnd = null;
		dependencyList.RemoveAll((_d) => {
			if (_d.nowLoading) { _d.Clear(); return true; }
			return false;
		});
	}

	public bool nowLoading { get { return dependencyList.Exists((_d) => _d.nowLoading); } }

	/// <summary>
	/// Each dependency reports separately, and the completion action fires only when none is still
	/// loading.
	/// </summary>
	void OnLoadEndAssetContainer() {
		if (nowLoading == false) { InvokeLoadEnd(); }
	}

	void InvokeLoadEnd() {
		Action action = loadEnd;
		if (action != null) {
			loadEnd = null;
			action();
		}
	}

	public Texture2D GetTexture2D(string path) {
		return LoadObject(path, typeof(Texture2D)) as Texture2D;
	}

	public Material GetMaterial(string path) {
		return LoadObject(path, typeof(Material)) as Material;
	}

	public AudioClip GetAudioClip(string path) {
		return LoadObject(path, typeof(AudioClip)) as AudioClip;
	}

	public T GetObject<T>(string path) where T : UnityEngine.Object {
		return LoadObject(path, typeof(T)) as T;
	}

	/// <summary>
	/// Returns a clone made by Object.Instantiate, or null when the asset is missing or the clone
	/// does not cast to T.
	/// </summary>
	public T Instantiate<T>(string path) where T : UnityEngine.Object {
		T res = LoadObject(path, typeof(T)) as T;
		if (res == null) { return null; }
		T inst = UnityEngine.Object.Instantiate(res) as T;
		if (inst == null) { return null; }
		return inst;
	}

	/// <summary>
	/// Splits the converted path into a directory and a file name: the directory selects the
	/// container, and the file name selects the asset inside it. Returns null when no held
	/// dependency covers the directory.
	/// </summary>
	public UnityEngine.Object LoadObject(string path, System.Type type) {
		path = containerFactory.PathConvert(path);
		string name = Prirerex.Asset.PathUtil.GetFileName(path);
		string dir  = Prirerex.Asset.PathUtil.GetDirectory(path);
		var container = GetContainer(dir);
		if (container == null) { return null; }
		return container.LoadObject(name, type);
	}

	public string GetString(string path) {
		path = containerFactory.PathConvert(path);
		var container = GetContainer(Prirerex.Asset.PathUtil.GetDirectory(path));
		if (container == null) { return null; }
		return container.GetString(Prirerex.Asset.PathUtil.GetFileName(path));
	}

	public byte[] GetBytes(string path) {
		path = containerFactory.PathConvert(path);
		var container = GetContainer(Prirerex.Asset.PathUtil.GetDirectory(path));
		if (container == null) { return null; }
		return container.GetBytes(Prirerex.Asset.PathUtil.GetFileName(path));
	}

	Prirerex.Asset.Container GetContainer(string path) {
		var dependency = dependencyList.Find((_d) => _d.Contains(path));
		if (dependency == null) { return null; }
		return dependency.GetContainer(path);
	}

	class PathEntry {
		public PathEntry(string p, int n) { path = p; priority = n; }
		public string  	path;
		public int  	priority = 0;
	}

	private Prirerex.Asset.ContainerLoader   containerLoader;
	private Prirerex.Asset.ContainerFactory  containerFactory;
	private List<Prirerex.Asset.ContainerDependency> dependencyList;
	private List<PathEntry>       		loadAssetPathList;
	private System.Action         		loadEnd;
}
}
