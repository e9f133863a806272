// Stand-in for NGUI (UIRect): a plain replacement so the game's scripts run outside Unity.
using UnityEngine;

/// <summary>Common base of widgets and panels: cached transform/game object and an alpha.</summary>
public abstract class UIRect : MonoBehaviour
{
	public GameObject cachedGameObject { get { return gameObject; } }

	public Transform cachedTransform { get { return transform; } }

	public abstract float alpha { get; set; }

	/// <summary>The alpha with that of the widgets and panels above multiplied in.</summary>
	public float finalAlpha
	{
		get
		{
			UIRect parent = transform.parent != null ? NGUITools.FindInParents<UIRect>(transform.parent) : null;
			return parent != null ? alpha * parent.finalAlpha : alpha;
		}
	}

	/// <summary>Anchors are not kept here, so there is nothing to update.</summary>
	public void UpdateAnchors() { }
}
