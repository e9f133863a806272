/*
 * Holds plugs in a dictionary keyed by each plug's keyObject, and starts or ends them as a group.
 * Add links the plug back to this set, and Remove unlinks it. Both are guarded against running
 * inside StartAll. EndAll iterates over a copy, so a plug's End may remove entries from the set.
 * Clear ends every active plug before dropping the whole map.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ValriNex {
	public class PlugSet : IEnumerable<KeyValuePair<object, Plug>>, IEnumerable, IPlugSet {

		private Dictionary<object, Plug> plugMap;

		private bool nowStartAll;
		private bool nowEndAll;

		public PlugSet ()
		{
			plugMap = new Dictionary<object, Plug> ();

			nowStartAll = false;
			nowEndAll = false;
		}

		IEnumerator<KeyValuePair<object, Plug>> IEnumerable<KeyValuePair<object, Plug>>.GetEnumerator ()
		{
			return plugMap.GetEnumerator () as IEnumerator<KeyValuePair<object, Plug>>;
		}
		IEnumerator IEnumerable.GetEnumerator ()
		{
			return plugMap.GetEnumerator () as IEnumerator;
		}


		public void Add (Plug plug)
		{
			// A second plug with the same keyObject replaces the first in the map, while the first
			// still points at this set.
			Prirerex.Log.Assert (!nowStartAll && !nowEndAll);
			Prirerex.Log.Assert (plug.plugSet == null, "すでに追加済み");
			plug.plugSet = this;
			plugMap [plug.keyObject] = plug;
		}

		public void Clear ()
		{
			EndAll ();
			plugMap.Clear ();
		}

		public int Count {
			get {
				return plugMap.Count;
			}
		}

		public Dictionary<object, Plug>.ValueCollection Values {
			get {
				return plugMap.Values;
			}
		}

		public void Remove (Plug plug)
		{
			Prirerex.Log.Assert (!nowStartAll);
			if (plug.plugSet == null) {
				Prirerex.Log.Warning ("すでに削除されている");
				return;
			}
			Prirerex.Log.Assert (plug.plugSet == this, "PlugParentが対応していない");
			// Removal requires the plug to be ended first; a plug that is already detached only
			// logs a warning.
			Prirerex.Log.Assert (!plug.isActive, "停止していない");

			Prirerex.Log.Assert (plugMap.ContainsKey (plug.keyObject));
			plugMap.Remove (plug.keyObject);
			plug.plugSet = null;
		}

		public void StartAll ()
		{
			Prirerex.Log.Assert (!nowStartAll && !nowEndAll);
			nowStartAll = true;
			foreach (KeyValuePair<object, Plug> pair in plugMap) {
				if (!pair.Value.isActive) {
					pair.Value.Start ();
				}
			}
			nowStartAll = false;
		}

		public void EndAll ()
		{
			Prirerex.Log.Assert (!nowStartAll && !nowEndAll);
			nowEndAll = true;

			// The copy lets End callbacks call Remove without invalidating the enumeration.
			Dictionary<object, Plug> mapCopy = new Dictionary<object, Plug> (plugMap);
			foreach (KeyValuePair<object, Plug> pair in mapCopy) {
				if (pair.Value.isActive) {
					pair.Value.End ();
				}
			}

			nowEndAll = false;
		}

		/// <summary>
		/// A missing key logs an error and returns null instead of throwing.
		/// </summary>
		public Plug GetFromSerial (object obj)
		{
			Plug plug;
			if (plugMap.TryGetValue (obj, out plug)) {
				return plug;
			} else {
				Prirerex.Log.Error ("serial:{0}", obj);
				return null;
			}
		}

		public Plug this [object obj] {
			get {
				return GetFromSerial (obj);
			}
		}
	}
}
