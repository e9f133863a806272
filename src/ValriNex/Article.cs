using UnityEngine;

namespace ValriNex{
	/// <summary>
	/// Base of the things placed on a stage that are not items (urus, event cameras, tutorial messages, rescue points).
	/// ArticleParent gathers them by kind.
	/// </summary>
	public abstract class Article : MonoBehaviour {
	}
}
