/*
 * Reference-counted base for asset containers: subclasses supply loading, cancelling, size and
 * asset lookup, while AddRef and Release decide when the container is torn down and returned to
 * its ContainerLoader.
 */
using System;
using System.Collections.Generic;
using UnityEngine;



namespace Prirerex.Asset
{
public abstract class Container {
	public Container() {
		refCount = 0;
	}

	public ContainerLoader containerLoader {get; set;}

	public void AddRef() {
		Log.Assert(containerLoader != null, "ContainerLoaderが関連づけられていない");
		refCount++;
	}
	/// <summary>
	/// The count never drops below zero. Once it reaches zero, the container destructs, leaves its
	/// loader and drops the loader link, so any later AddRef fails its assertion.
	/// </summary>
	public void Release() {
		Log.Assert(containerLoader != null);
		if (refCount > 0) { refCount--; }
		if (refCount == 0) {
			Destruct();
			containerLoader.Remove(this);
			containerLoader = null;
		}
	}

	public abstract void Destruct();
    public abstract void LoadStart(string assetpath, Action<bool, string> end);
    public abstract void LoadCancel();
    public abstract int  GetLoadedSize();
    public abstract UnityEngine.Object LoadObject(string name, System.Type type);
    public abstract string GetString(string name);
    public abstract byte[] GetBytes(string name);

	int refCount;
}
}
