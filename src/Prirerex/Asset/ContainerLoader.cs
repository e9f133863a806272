using System;
using System.Collections.Generic;

namespace Prirerex.Asset
{
	/// <summary>
	/// Load queue of containers (assets by directory). Loads one at a time, highest priority first,
	/// and keeps one loaded container per path. Results are reported from the next frame on.
	/// </summary>
	public class ContainerLoader
	{
		public enum LoadEndState
		{
			Success,
			Failure,
			Cancel,
		}

		class QueueEntry
		{
			public int serial;
			public string assetPath;
			public int priority;
			public Action<int, string, Container> endAction;
		}

		/// <summary>
		/// When a container load starts (path).
		/// </summary>
		public event Action<string> onLoadStart;

		/// <summary>
		/// When a container load ends (result, path, message).
		/// </summary>
		public event Action<LoadEndState, string, string> onLoadEnd;

		ContainerFactory containerFactory;
		List<QueueEntry> queueList;
		List<QueueEntry> failureList;
		Dictionary<string, Container> containerMap;
		int nextSerial;
		bool registUpdateEventFlg;

		/// <summary>
		/// Container being loaded.
		/// </summary>
		Container loadingContainer;
		string loadingAssetPath;

		public ContainerLoader(ContainerFactory factory)
		{
			containerFactory = factory;
			queueList = new List<QueueEntry>();
			failureList = new List<QueueEntry>();
			containerMap = new Dictionary<string, Container>();
		}

		/// <summary>
		/// Asks for a load; end(serial, path, container) is called when loaded. The returned serial is for RemoveQueue.
		/// </summary>
		public int AddQueue(string assetpath, int priority, Action<int, string, Container> end)
		{
			QueueEntry entry = new QueueEntry();
			entry.serial = nextSerial++;
			entry.assetPath = assetpath;
			entry.priority = priority;
			entry.endAction = end;

			// Higher priority first; equal priorities keep the order they were asked in.
			int index = queueList.FindIndex(_e => _e.priority < priority);
			if(index < 0){
				queueList.Add(entry);
			}
			else{
				queueList.Insert(index, entry);
			}

			RegistUpdateEvent();
			return entry.serial;
		}

		/// <summary>
		/// Cancels a load request; the load stops when nobody waits for the path any more.
		/// </summary>
		public void RemoveQueue(int serial)
		{
			queueList.RemoveAll(_e => _e.serial == serial);
			failureList.RemoveAll(_e => _e.serial == serial);

			if(loadingContainer != null && queueList.Exists(_e => _e.assetPath == loadingAssetPath) == false)
			{
				string assetpath = loadingAssetPath;
				loadingContainer.LoadCancel();
				loadingContainer = null;
				loadingAssetPath = null;
				InvokeLoadEnd(LoadEndState.Cancel, assetpath, string.Empty);
			}

			RegistUpdateEvent();
		}

		/// <summary>
		/// Drops a container no longer referenced (called by Container.Release).
		/// </summary>
		public void Remove(Container container)
		{
			string key = null;

			foreach(KeyValuePair<string, Container> kv in containerMap)
			{
				if(kv.Value == container){
					key = kv.Key;
					break;
				}
			}

			if(key != null){
				containerMap.Remove(key);
			}
		}

		/// <summary>
		/// Stops every load and destroys every loaded container.
		/// </summary>
		public void DestroyAllAssetContainer()
		{
			if(loadingContainer != null)
			{
				loadingContainer.LoadCancel();
				loadingContainer = null;
				loadingAssetPath = null;
			}

			queueList.Clear();
			failureList.Clear();

			foreach(Container container in containerMap.Values)
			{
				container.Destruct();
				container.containerLoader = null;
			}
			containerMap.Clear();

			RegistUpdateEvent();
		}

		/// <summary>
		/// Queues the failed loads again.
		/// </summary>
		public void Retry()
		{
			foreach(QueueEntry entry in failureList)
			{
				int index = queueList.FindIndex(_e => _e.priority < entry.priority);
				if(index < 0){
					queueList.Add(entry);
				}
				else{
					queueList.Insert(index, entry);
				}
			}
			failureList.Clear();

			RegistUpdateEvent();
		}

		public bool IsLoaded(string assetpath)
		{
			return containerMap.ContainsKey(assetpath);
		}

		/// <summary>
		/// Total size of the containers not loaded yet.
		/// </summary>
		public int loadRemainSize{
			get{
				int size = 0;

				foreach(string assetpath in RemainAssetPaths())
				{
					size += containerFactory.ContainerSize(assetpath);
				}

				if(loadingContainer != null){
					size -= loadingContainer.GetLoadedSize();
				}

				return Math.Max(size, 0);
			}
		}

		/// <summary>
		/// Number of containers not loaded yet.
		/// </summary>
		public int loadRemainCount{
			get{
				return RemainAssetPaths().Count;
			}
		}

		//////////////////////////////////////////////////////////////////

		List<string> RemainAssetPaths()
		{
			List<string> paths = new List<string>();

			foreach(QueueEntry entry in queueList)
			{
				if(containerMap.ContainsKey(entry.assetPath) == false && paths.Contains(entry.assetPath) == false){
					paths.Add(entry.assetPath);
				}
			}

			return paths;
		}

		void OnUpdate()
		{
			// Requests for loaded containers are answered first, then the next one starts loading.
			QueueEntry[] entries = queueList.ToArray();

			foreach(QueueEntry entry in entries)
			{
				Container container;

				if(queueList.Contains(entry) && containerMap.TryGetValue(entry.assetPath, out container))
				{
					queueList.Remove(entry);
					entry.endAction(entry.serial, entry.assetPath, container);
				}
			}

			if(loadingContainer == null && queueList.Count > 0){
				StartLoad(queueList[0].assetPath);
			}

			RegistUpdateEvent();
		}

		void StartLoad(string assetpath)
		{
			Container container = containerFactory.MakeContainer(assetpath);
			container.containerLoader = this;

			loadingContainer = container;
			loadingAssetPath = assetpath;

			if(onLoadStart != null){
				onLoadStart(assetpath);
			}

			container.LoadStart(assetpath, (_success, _message) => {
				OnLoadEndContainer(container, assetpath, _success, _message);
			});
		}

		void OnLoadEndContainer(Container container, string assetpath, bool success, string message)
		{
			// A cancelled load may still report; it is no longer ours.
			if(loadingContainer != container)
				return;

			loadingContainer = null;
			loadingAssetPath = null;

			if(success)
			{
				containerMap[assetpath] = container;
				InvokeLoadEnd(LoadEndState.Success, assetpath, message);
			}
			else
			{
				// Every request for the path waits for Retry.
				failureList.AddRange(queueList.FindAll(_e => _e.assetPath == assetpath));
				queueList.RemoveAll(_e => _e.assetPath == assetpath);
				container.Destruct();
				container.containerLoader = null;
				InvokeLoadEnd(LoadEndState.Failure, assetpath, message);
			}

			RegistUpdateEvent();
		}

		void InvokeLoadEnd(LoadEndState state, string assetpath, string message)
		{
			if(onLoadEnd != null){
				onLoadEnd(state, assetpath, message);
			}
		}

		void RegistUpdateEvent()
		{
			bool work = queueList.Count > 0 || loadingContainer != null;

			if(work){
				UpdateEventComponent.Ensure();
			}

			if(work && registUpdateEventFlg == false)
			{
				registUpdateEventFlg = true;
				UpdateEventComponent.AddUpdate(OnUpdate);
			}
			else if(work == false && registUpdateEventFlg)
			{
				registUpdateEventFlg = false;
				UpdateEventComponent.RemoveUpdate(OnUpdate);
			}
		}
	}
}
