using System;
using UnityEngine;

namespace Prirerex
{
	/// <summary>
	/// Loads a scene by name and reports the end when the scene's root object calls InvokeLoadEnd.
	/// </summary>
	public class SceneLoader
	{
		public enum LoadType
		{
			Additive,
		}

		/// <summary>
		/// Scene already loaded at start-up; the first Load of it does not load it again.
		/// </summary>
		string initialSceneName;

		/// <summary>
		/// End notice of the scene being loaded.
		/// </summary>
		Action<object> loadEndAction;

		/// <summary>
		/// Root object reported by the start-up scene before Load was called.
		/// </summary>
		object initialRootObject;

		public SceneLoader(string loadedscenename)
		{
			initialSceneName = loadedscenename;
		}

		/// <summary>
		/// Name of the scene being loaded (null when none).
		/// </summary>
		public string loadingSceneName{
			get;
			private set;
		}

		public bool nowLoading{
			get{
				return loadingSceneName != null;
			}
		}

		/// <summary>
		/// Loads a scene; loadend is called when the scene's root object calls InvokeLoadEnd.
		/// </summary>
		public void Load(string scenename, Action<object> loadend, LoadType type)
		{
			// A new request replaces one still waiting for its root object.
			if(nowLoading){
				Log.Warning("読み込み中のシーン:{0}を待たずに次のシーン:{1}を読み込む", loadingSceneName, scenename);
			}

			loadingSceneName = scenename;
			loadEndAction = loadend;

			// The start-up scene is already loaded.
			if(scenename == initialSceneName)
			{
				initialSceneName = null;

				if(initialRootObject != null)
				{
					object rootobj = initialRootObject;
					initialRootObject = null;
					InvokeLoadEnd(rootobj);
				}
				return;
			}
			initialSceneName = null;
			initialRootObject = null;

			switch(type)
			{
				case LoadType.Additive:
					Application.LoadLevelAdditive(scenename);
					break;
				default:
					Log.Error("不明なタイプ type:{0}", type);
					break;
			}
		}

		/// <summary>
		/// Called by the root object of the loaded scene.
		/// </summary>
		public void InvokeLoadEnd(object rootobj)
		{
			if(nowLoading == false)
			{
				// The start-up scene may report before anyone asked for it; it is kept for the first
				// Load of that scene.
				if(initialSceneName != null){
					initialRootObject = rootobj;
				}
				else{
					Log.Warning("読み込んでいないシーンのルート:{0}", rootobj);
				}
				return;
			}

			Action<object> loadend = loadEndAction;

			loadingSceneName = null;
			loadEndAction = null;

			if(loadend != null){
				loadend(rootobj);
			}
		}
	}
}
