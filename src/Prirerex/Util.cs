using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Prirerex
{
	/// <summary>
	/// Helpers for finding GameObjects, components, resources, strings and more.
	/// When force (ErrorCheck.EXIST) is true, a missing object is logged as an error.
	/// Some of the GameObject helpers are also called as extension methods.
	/// </summary>
	public static class Util
	{
		//////////////////////////////////////////////////////////////////
		// Search

		/// <summary>
		/// Finds a descendant by a path relative to parent ("a/b/c"), or else by the same path below any descendant.
		/// </summary>
		public static GameObject Find(GameObject parent, string path, bool force = true)
		{
			if(parent == null)
			{
				if(force){
					Log.Error("parentがnull path:{0}", path);
				}
				return null;
			}

			Transform child = parent.transform.Find(path);

			// A path may start with the parent's own name ("self/child"), as list items look up their parts.
			if(child == null && path.StartsWith(parent.name + "/"))
			{
				child = parent.transform.Find(path.Substring(parent.name.Length + 1));
			}

			// A dialog shown under a DialogParent is looked up from the object above it, so the path is
			// also looked for further down.
			if(child == null)
			{
				child = FindBelow(parent.transform, path);
			}

			if(child == null)
			{
				if(force){
					Log.Error("みつからない path:{0} parent:{1}", path, GetHierarchyPath(parent));
				}
				return null;
			}

			return child.gameObject;
		}

		static Transform FindBelow(Transform parent, string path)
		{
			for(int i = 0; i < parent.childCount; i++)
			{
				Transform child = parent.GetChild(i).Find(path);
				if(child == null)
				{
					child = FindBelow(parent.GetChild(i), path);
				}
				if(child != null)
				{
					return child;
				}
			}
			return null;
		}

		/// <summary>
		/// Finds an active object in the scene by name ("a/b" allowed).
		/// </summary>
		public static GameObject FindActive(string path, bool force = true)
		{
			GameObject go = GameObject.Find(path);

			if(go == null && force){
				Log.Error("みつからない path:{0}", path);
			}

			return go;
		}

		/// <summary>
		/// The topmost parent.
		/// </summary>
		public static GameObject FindRoot(GameObject go)
		{
			return go.transform.root.gameObject;
		}

		public static T FindAndGetComponent<T>(this GameObject parent, string path, bool force = true) where T : class
		{
			GameObject go = Find(parent, path, force);

			if(go == null)
				return null;

			return GetComponent<T>(go, force);
		}

		public static T FindAndAddComponentIfNotExist<T>(GameObject parent, string path, bool force = true) where T : Component
		{
			GameObject go = Find(parent, path, force);

			if(go == null)
				return null;

			return AddComponentIfNotExist<T>(go);
		}

		/// <summary>
		/// Finds objects by numbering format (e.g. "Item{0}") from 1 until one is missing.
		/// </summary>
		public static GameObject[] FindGameObjectsNumbering(GameObject parent, string format, bool force = true)
		{
			List<GameObject> list = new List<GameObject>();

			for(int n = 1; ; n++)
			{
				GameObject go = Find(parent, string.Format(format, n), false);

				if(go == null)
					break;

				list.Add(go);
			}

			if(list.Count == 0 && force){
				Log.Error("みつからない format:{0} parent:{1}", format, GetHierarchyPath(parent));
			}

			return list.ToArray();
		}

		/// <summary>
		/// Collects components by numbering format (e.g. "Item{0}") from 1 until one is missing.
		/// </summary>
		public static T[] FindComponentsNumbering<T>(GameObject parent, string format, bool force = true) where T : class
		{
			List<T> list = new List<T>();

			foreach(GameObject go in FindGameObjectsNumbering(parent, format, force))
			{
				T component = GetComponent<T>(go, force);

				if(component != null){
					list.Add(component);
				}
			}

			return list.ToArray();
		}

		/// <summary>
		/// Whether child is below parent.
		/// </summary>
		public static bool IsParent(GameObject parent, GameObject child)
		{
			for(Transform t = child.transform.parent; t != null; t = t.parent)
			{
				if(t.gameObject == parent)
					return true;
			}

			return false;
		}

		/// <summary>
		/// Hierarchy path in the form "/root/child/go".
		/// </summary>
		public static string GetHierarchyPath(GameObject go)
		{
			if(go == null)
				return "[null]";

			StringBuilder path = new StringBuilder();

			for(Transform t = go.transform; t != null; t = t.parent)
			{
				path.Insert(0, "/" + t.name);
			}

			return path.ToString();
		}

		//////////////////////////////////////////////////////////////////
		// Components

		public static T GetComponent<T>(this GameObject go, bool force = true) where T : class
		{
			if(go == null)
			{
				if(force){
					Log.Error("GameObjectがnull T:{0}", typeof(T).Name);
				}
				return null;
			}

			T component = go.GetComponent(typeof(T)) as T;

			if(component == null && force){
				Log.Error("{0}がみつからない hierarchy:{1}", typeof(T).Name, GetHierarchyPath(go));
			}

			return component;
		}

		public static T AddComponentIfNotExist<T>(this GameObject go) where T : Component
		{
			T component = go.GetComponent<T>();

			if(component == null){
				component = go.AddComponent<T>();
			}

			return component;
		}

		/// <summary>
		/// Searches the object and its descendants (inactive ones included).
		/// </summary>
		public static T GetCompontInChildren<T>(this GameObject go, bool force = true) where T : class
		{
			T component = null;

			foreach(Component c in go.GetComponentsInChildren<Component>(true))
			{
				component = c as T;

				if(component != null)
					break;
			}

			if(component == null && force){
				Log.Error("{0}がみつからない hierarchy:{1}", typeof(T).Name, GetHierarchyPath(go));
			}

			return component;
		}

		/// <summary>
		/// Searches the object and its ancestors.
		/// </summary>
		public static T GetComponentInParent<T>(GameObject go, bool force = true) where T : class
		{
			return FindComponentUpward<T>(go.transform, go, force);
		}

		/// <summary>
		/// Searches the ancestors, not the object itself.
		/// </summary>
		public static T GetComponentFromParent<T>(this GameObject go, bool force = true) where T : class
		{
			return FindComponentUpward<T>(go.transform.parent, go, force);
		}

		static T FindComponentUpward<T>(Transform start, GameObject go, bool force) where T : class
		{
			for(Transform t = start; t != null; t = t.parent)
			{
				T component = t.GetComponent(typeof(T)) as T;

				if(component != null)
					return component;
			}

			if(force){
				Log.Error("親に{0}がみつからない hierarchy:{1}", typeof(T).Name, GetHierarchyPath(go));
			}

			return null;
		}

		/// <summary>
		/// Adds a BoxCollider fitted to the widgets' bounds.
		/// </summary>
		public static BoxCollider AddBoxCollider(GameObject go, bool considerinactive = false)
		{
			BoxCollider collider = AddComponentIfNotExist<BoxCollider>(go);

			Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(go.transform, go.transform, considerinactive);
			collider.center = bounds.center;
			collider.size = new Vector3(bounds.size.x, bounds.size.y, 0f);

			return collider;
		}

		//////////////////////////////////////////////////////////////////
		// Parent and child

		/// <summary>
		/// Makes child a child of parent, keeping its local position, rotation and scale.
		/// </summary>
		public static void AddChildKeepLocalParam(this GameObject parent, GameObject child)
		{
			Transform t = child.transform;
			Vector3 position = t.localPosition;
			Quaternion rotation = t.localRotation;
			Vector3 scale = t.localScale;

			t.parent = parent.transform;

			t.localPosition = position;
			t.localRotation = rotation;
			t.localScale = scale;
		}

		/// <summary>
		/// Makes child a child of parent at its origin, unrotated, unscaled.
		/// </summary>
		public static void AddChildIdentity(GameObject parent, GameObject child)
		{
			Transform t = child.transform;

			t.parent = parent.transform;

			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
		}

		public static void SetLayerRecursive(this GameObject go, int layer)
		{
			go.layer = layer;

			foreach(Transform child in go.transform)
			{
				SetLayerRecursive(child.gameObject, layer);
			}
		}

		public static void DestroyAllChildren(GameObject go)
		{
			foreach(Transform child in go.transform)
			{
				UnityEngine.Object.Destroy(child.gameObject);
			}
		}

		/// <summary>
		/// Detaches and destroys every child; detached first because Destroy happens at the end of the frame.
		/// </summary>
		public static void DestroyAllChildrenAndMoveRoot(GameObject go)
		{
			List<Transform> children = new List<Transform>();

			foreach(Transform child in go.transform)
			{
				children.Add(child);
			}

			foreach(Transform child in children)
			{
				DestroyAndMoveRoot(child.gameObject);
			}
		}

		public static void DestroyAndMoveRoot(GameObject go)
		{
			go.transform.parent = null;
			UnityEngine.Object.Destroy(go);
		}

		/// <summary>
		/// Converts a local position of from into the local space of to.
		/// </summary>
		public static Vector3 LocalToLocal(Transform from, Vector3 position, Transform to)
		{
			return to.InverseTransformPoint(from.TransformPoint(position));
		}

		//////////////////////////////////////////////////////////////////
		// Creation, resources

		public static T Instantiate<T>(T original, bool force = true) where T : UnityEngine.Object
		{
			if(original == null)
			{
				if(force){
					Log.Error("originalがnull T:{0}", typeof(T).Name);
				}
				return null;
			}

			return UnityEngine.Object.Instantiate(original) as T;
		}

		public static T ResourceLoad<T>(string path, bool force = true) where T : UnityEngine.Object
		{
			T resource = Resources.Load<T>(path);

			if(resource == null && force){
				Log.Error("リソースがみつからない path:{0} T:{1}", path, typeof(T).Name);
			}

			return resource;
		}

		public static T ResourceInstantiate<T>(string path, bool force = true) where T : UnityEngine.Object
		{
			T resource = ResourceLoad<T>(path, force);

			if(resource == null)
				return null;

			return UnityEngine.Object.Instantiate(resource) as T;
		}

		/// <summary>
		/// Reads a text resource as a string; null when missing.
		/// </summary>
		public static string ResourceLoadString(string path)
		{
			TextAsset text = ResourceLoad<TextAsset>(path, true);

			if(text == null)
				return null;

			return text.text;
		}

		public static Shader FindShader(string name, bool force = true)
		{
			Shader shader = Shader.Find(name);

			if(shader == null && force){
				Log.Error("シェーダーがみつからない name:{0}", name);
			}

			return shader;
		}

		//////////////////////////////////////////////////////////////////
		// Cameras, layers

		public static int NameToLayer(string name)
		{
			int layer = LayerMask.NameToLayer(name);

			Log.Assert(layer >= 0, "レイヤーがみつからない name:{0}", name);

			return layer;
		}

		/// <summary>
		/// Finds a camera drawing layer, among all cameras when cameras is null.
		/// </summary>
		public static Camera FindLayerCamera(Camera[] cameras, int layer)
		{
			if(cameras == null){
				cameras = Camera.allCameras;
			}

			foreach(Camera camera in cameras)
			{
				if((camera.cullingMask & (1 << layer)) != 0)
					return camera;
			}

			return null;
		}

		/// <summary>
		/// Of the cameras drawing go's layer, the one nearest to go in the hierarchy.
		/// </summary>
		public static Camera FindNearestLayerCamera(Camera[] cameras, GameObject go)
		{
			if(cameras == null){
				cameras = Camera.allCameras;
			}

			Camera nearest = null;
			int nearestdepth = -1;

			foreach(Camera camera in cameras)
			{
				if((camera.cullingMask & (1 << go.layer)) == 0)
					continue;

				// The depth of the deepest ancestor the camera shares with go.
				int depth = -1;
				for(Transform t = go.transform; t != null; t = t.parent)
				{
					if(t == camera.transform || IsParent(t.gameObject, camera.gameObject))
					{
						depth = HierarchyDepth(t);
						break;
					}
				}

				if(nearest == null || depth > nearestdepth)
				{
					nearest = camera;
					nearestdepth = depth;
				}
			}

			return nearest;
		}

		static int HierarchyDepth(Transform t)
		{
			int depth = 0;

			for(; t.parent != null; t = t.parent)
			{
				depth++;
			}

			return depth;
		}

		//////////////////////////////////////////////////////////////////
		// Numbers, strings

		public static T Clamp<T>(T value, T min, T max) where T : IComparable<T>
		{
			if(value.CompareTo(min) < 0)
				return min;

			if(value.CompareTo(max) > 0)
				return max;

			return value;
		}

		public static int StringToInt(string str, bool force = true)
		{
			int value;

			if(int.TryParse(str, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) == false)
			{
				if(force){
					Log.Error("intに変換できない str:{0}", str);
				}
				return 0;
			}

			return value;
		}

		public static int StringToIntDef(string str, int def = 0)
		{
			int value;

			if(int.TryParse(str, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) == false)
				return def;

			return value;
		}

		public static float StringToFloat(string str, bool force = true)
		{
			float value;

			if(float.TryParse(str, NumberStyles.Float, CultureInfo.InvariantCulture, out value) == false)
			{
				if(force){
					Log.Error("floatに変換できない str:{0}", str);
				}
				return 0.0f;
			}

			return value;
		}

		public static float StringToFloatDef(string str, float def = 0.0f)
		{
			float value;

			if(float.TryParse(str, NumberStyles.Float, CultureInfo.InvariantCulture, out value) == false)
				return def;

			return value;
		}

		/// <summary>
		/// Replaces "${key}" in str with map[key]; with force, keys missing from map are warned about.
		/// </summary>
		public static string ReplaceMapString(string str, Dictionary<string, string> map, bool force = true)
		{
			return Regex.Replace(str, @"\$\{([^}]*)\}", _match => {
				string key = _match.Groups[1].Value;
				string value;

				if(map.TryGetValue(key, out value))
					return value;

				if(force){
					Log.Warning("置き換える値がない key:{0} str:{1}", key, str);
				}
				return _match.Value;
			});
		}

		/// <summary>
		/// Removes trailing '/'.
		/// </summary>
		public static string RemoveSlashTail(string str)
		{
			return str.TrimEnd('/');
		}

		/// <summary>
		/// Adds a trailing '/' when missing.
		/// </summary>
		public static string AddSlashTail(string str)
		{
			if(str.EndsWith("/"))
				return str;

			return str + "/";
		}

		/// <summary>
		/// Absolute URI of path relative to baseuri.
		/// </summary>
		public static string ToAbsoluteUri(string baseuri, string path)
		{
			return new Uri(new Uri(baseuri), path).AbsoluteUri;
		}

		public static string[] EnumNameArray<T>()
		{
			return Enum.GetNames(typeof(T));
		}

		/// <summary>
		/// Resizes the list; new elements are default(T).
		/// </summary>
		public static void ListResize<T>(List<T> list, int size)
		{
			if(list.Count > size)
			{
				list.RemoveRange(size, list.Count - size);
				return;
			}

			while(list.Count < size)
			{
				list.Add(default(T));
			}
		}

		//////////////////////////////////////////////////////////////////
		// Misc

		/// <summary>
		/// Time since the previous frame.
		/// </summary>
		public static float DeltaTime(bool ignoretimescale)
		{
			return ignoretimescale ? Time.unscaledDeltaTime : Time.deltaTime;
		}

		/// <summary>
		/// Whether sleep is prevented.
		/// </summary>
		public static void NeverSleep(bool flg)
		{
			Screen.sleepTimeout = flg ? SleepTimeoutNeverSleep : SleepTimeoutSystemSetting;
		}

		/// <summary>
		/// Values of Screen.sleepTimeout (the engine's SleepTimeout.NeverSleep and SleepTimeout.SystemSetting).
		/// </summary>
		const int SleepTimeoutNeverSleep = -1;
		const int SleepTimeoutSystemSetting = -2;
	}
}
