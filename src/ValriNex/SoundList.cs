/*
 * Holds serialized SE and BGM AudioClip lists. The enum-type getters return null here and are
 * virtual for subclasses to override.
 */
namespace ValriNex {
using UnityEngine;
using System.Collections.Generic;
using System;

// サウンドリソースを紐づけるコンポーネント.
public class SoundList : MonoBehaviour 
{
	// SEリスト.
	[SerializeField]
	public List<AudioClip> seList;

	// BGMリスト.
	[SerializeField]
	public List<AudioClip> bgmList;

	public virtual Type GetSEEnumType()
	{
		return null;
	}

	public virtual Type GetBGMEnumType()
	{
		return null;
	}
}
}
