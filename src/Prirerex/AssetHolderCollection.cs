/*
 * Tracks created AssetHolders through weak references, so an entry here does not keep a holder
 * alive. Dead entries are pruned on Add and before enumeration, which yields only holders still
 * reachable.
 */
using System;
using System.Collections.Generic;
using System.Linq;



namespace Prirerex
{
public class AssetHolderCollection {
	public AssetHolderCollection() {
		collection = new List<WeakReference>();
	}

	public void Clear() {
		collection.Clear();
	}

	public void Add(AssetHolder holder) {
		if (holder == null) { return; }
		if (Exists(holder)) { return; }
		Clean();
		collection.Add(new WeakReference(holder));
	}

	public bool Exists(AssetHolder holder) {
		if (holder == null) { return false; }
		return collection.Exists((_w) => _w.Target == holder);
	}

	public IEnumerable<Prirerex.AssetHolder> ActiveAssetHolders() {
		Clean();
		var enumr = from w in collection select w.Target as Prirerex.AssetHolder into h where h != null select h;
		return enumr.AsEnumerable();
	}

	void Clean() {
		collection.RemoveAll((_w) => _w.Target == null);
	}

	List<WeakReference> collection;
}
}
