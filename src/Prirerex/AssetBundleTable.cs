/*
 * Downloads and holds the asset bundle table, a JSON list of bundle entries fetched from the asset
 * bundle directory URL. Load starts a WWW request and a frame coroutine that polls it until it
 * finishes or times out, parses the text, and passes the result to LoadEnd. LoadEnd either indexes
 * the entries by asset path and totals their sizes, or records an error message. Callers that need
 * the table can queue callbacks with WaitReady; these run once after a successful load, before
 * onLoadEnd and the per-call end callback. Clear resets everything, including the request and the
 * coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;





namespace Prirerex
{
namespace Asset
{
public class AssetBundleTable {
    public class FileData {
    	public string fileName = string.Empty;
    	public string assetPath = string.Empty;
    	public int    version = 0;
    	public uint   crc = 0;
    	public long   size = 0;
    }

    public class TableData {
        public string                buildDate = null;
        public long                  maximumAvailableDiskSpace = -1;
    	public List<FileData>  table = new List<FileData>();
    }

    public System.Action         	onLoadStart = null;
    public System.Action<bool>      onLoadEnd = null;
    public string        			assetBundleTableURL { get {
    	return PathUtil.Combine(containerFactory.assetBundleDirectoryURL, kAssetBundleTableFileName);
    } }
    public string        			buildDate { get {
        if (dataTable == null || string.IsNullOrEmpty(dataTable.buildDate)) { return string.Empty; }
        return dataTable.buildDate;
    } }
    /// <summary>
    /// Reads as -1 when no table is loaded or the stored value is negative.
    /// </summary>
    public long          			maximumAvailableDiskSpace { get {
        if (dataTable == null || dataTable.maximumAvailableDiskSpace < 0) { return -1; }
        return dataTable.maximumAvailableDiskSpace;
     } }
    public string        			errorMessage { get; private set; }
    public int           			timeoutMilliseconds { get; set; }
    public bool          			isReady { get { return (dataTable != null); } }
    public int           			tableSize { get { return (dataTable != null) ? dataTable.table.Count : 0; } }

    private const string 			kAssetBundleTableFileName = "AssetBundleTable.txt";
    private AssetBundleContainerFactory	containerFactory = null;
    private Dictionary<string, FileData> fileDataMap = null;
    private TableData    			dataTable = null;
    private long         			totalFileSize = 0;
    private FrameCoroutine 			frameCoroutine = null;
    private Action       			readyAction = null;
    private WWW          			www = null;

    public AssetBundleTable(AssetBundleContainerFactory factory) {
    	containerFactory = factory;
        frameCoroutine = new FrameCoroutine();
        fileDataMap = new Dictionary<string, FileData>();
        readyAction = null;
        timeoutMilliseconds = 30000;
        Clear();
    }

    /// <summary>
    /// Clear cancels any load in flight; ready callbacks registered before this call stay queued.
    /// </summary>
    public void Load(Action<bool> end) {
    	var ready_action = readyAction;
    	Clear();
    	readyAction = ready_action;
    	// A random number from 0 to 100000 is appended as a query, so each request URL differs and
    	// a cached response does not stand in for the current table.
    	string url = string.Format("{0}?{1}", assetBundleTableURL, (int)(UnityEngine.Random.value * 100000));
    	if (onLoadStart != null) { onLoadStart(); }
    	www = new WWW(url);
    	frameCoroutine.Start(LoadCore(url, end));
    }

    /// <summary>
    /// Also drops queued ready callbacks, which is why Load saves and restores them around its
    /// call.
    /// </summary>
    public void Clear() {
        frameCoroutine.Clear();
        fileDataMap.Clear();
        if (www != null) { www.Dispose();  www = null; }
        dataTable = null;
		errorMessage = null;
        totalFileSize = 0;
        readyAction = null;
    }

    /// <summary>
    /// Returns null before a table is loaded; otherwise the index must be below tableSize.
    /// </summary>
    public FileData GetFileDataAt(int index) {
        if (dataTable == null) { return null; }
        Log.Assert(index < tableSize);
        return dataTable.table[index];
    }

    public FileData GetFileDataFromAssetPath(string assetpath) {
        FileData data = null;
        if (!fileDataMap.TryGetValue(assetpath, out data)) {
            return null;
        }
        return data;
    }

    /// <summary>
    /// Requires an exact match on the asset path key, whereas ContainsAnyAsset also accepts entries
    /// under the given directory.
    /// </summary>
    public bool ExistsAssetPath(string assetpath) {
        foreach (KeyValuePair<string, FileData> kvp in fileDataMap) {
            if (kvp.Key == assetpath) { return true; }
        }
        return false;
    }

    public bool ContainsAnyAsset(string assetpath) {
        foreach (KeyValuePair<string, FileData> kvp in fileDataMap) {
            //指定したパスの子パスのアセットバンドルテーブルパスが存在していたら
            if (PathUtil.IsParentDirectory(assetpath, kvp.Key)) { return true; }
        }
        return false;
    }

    public long GetTotalFileSize() {
        return totalFileSize;
    }

    /// <summary>
    /// Joins the directory URL, given a trailing slash, with the entry's file name; the asset path
    /// has to be present in the table.
    /// </summary>
    public string GetAssetBundleURL(string assetpath) {
        FileData file = GetFileDataFromAssetPath(assetpath);
        string url = Util.AddSlashTail(containerFactory.assetBundleDirectoryURL);
        return Util.ToAbsoluteUri(url, file.fileName);
    }

    /// <summary>
    /// Runs the action at once when the table is ready. Otherwise it adds the action to the
    /// multicast delegate that the next successful LoadEnd invokes and then empties.
    /// </summary>
    public void WaitReady(Action action) {
        if (this.isReady) {
            if (action != null) { action(); }
        } else {
            Log.Info("Wait for Loading AssetBundleTable...");
            readyAction += action;
        }
    }

    public void RemoveReadyAction(Action action) {
        readyAction -= action;
    }

    /// <summary>
    /// Polls the request once per coroutine step. Elapsed time is measured from the first step, and
    /// reaching timeoutMilliseconds (30000 by default) ends the load as a failure.
    /// </summary>
    IEnumerator LoadCore(string url, Action<bool> end) {
        Log.Info("url:{0}", url);
    	DateTime start_date = DateTime.Now;
    	while (www.isDone == false) {
            if (MillisecondsFrom(start_date) >= timeoutMilliseconds) {
                string message = string.Format("Timeout timeoutMilliseconds:{0}", this.timeoutMilliseconds);
                LoadEnd(end, null, message);
                yield break;
            }
            yield return 0;
    	}
    	// A transport error or missing text fails the load. A body that does not parse into
    	// TableData fails it with the table-format message instead.
    	if (www.error != null || www.text == null) {
    		string msg = string.Format("WWW error url:{0} error:{1}", url, www.error);
            LoadEnd(end, null, msg);
    		yield break;
    	}

    	TableData table = JsonUtil.ToObject<TableData>(www.text, false);
    	if (table == null) {
    	    string msg = string.Format("アセットバンドルテーブルが異常。\nurl:{0}", url);
            LoadEnd(end, table, msg);
    		yield break;
    	}

        LoadEnd(end, table, null);
    }

    /// <summary>
    /// Success requires both a parsed table and no message. Each entry is indexed by asset path,
    /// and a later entry with the same path replaces the earlier one in the map. Every entry still
    /// counts toward the total: sizes 100, 250 and 50 give 400.
    /// </summary>
    void LoadEnd(Action<bool> end, TableData tabledata, string message) {
    	bool success = (tabledata != null && message == null);
        if (success) {
            Log.Info("AssetBundleTableLoadEnd");
            dataTable = tabledata;
            totalFileSize = 0;
            fileDataMap.Clear();
            errorMessage = null;
            dataTable.table.ForEach((data) => {
                totalFileSize += data.size;
                fileDataMap[data.assetPath] = data;
            });

        } else {
            Log.Assert(message != null, "エラーメッセージが設定されていない");
            Log.Warning("AssetBundleTable LoadFailure message:{0}", message);
            fileDataMap.Clear();
            dataTable = null;
            totalFileSize = 0;
            errorMessage = message;
        }
        // The request is disposed on both paths before any callback runs.
        www.Dispose();
        www = null;

        // Ready callbacks run only on success, and they are detached first, so a WaitReady call
        // from inside one runs immediately because isReady is now true. On failure they stay
        // queued for a later Load.
        if (success && readyAction != null) {
            var tmp_readyAction = readyAction;
            readyAction = null;
            tmp_readyAction();
        }
		if (onLoadEnd != null) { onLoadEnd(success); }
      	if (end != null) { end(success); }
    }

    int MillisecondsFrom(DateTime date) {
        return (int)(DateTime.Now - date).TotalMilliseconds;
    }
}

}
}
