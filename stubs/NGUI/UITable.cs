// Stand-in for NGUI (UITable): a plain replacement so the game's scripts run outside Unity.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Lays its active children out side by side in one row, each as wide as its widgets' bounds,
/// with their tops lined up.</summary>
public class UITable : MonoBehaviour
{
	void Start()
	{
		Reposition();
	}

	public void Reposition()
	{
		float x = 0f;
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform t = transform.GetChild(i);
			if (!t.gameObject.activeSelf) continue;
			Bounds b = NGUIMath.CalculateRelativeWidgetBounds(t);
			// The child's own origin is offset so its bounds start at x and its top at 0.
			t.localPosition = new Vector3(x - b.min.x * t.localScale.x, -b.max.y * t.localScale.y, t.localPosition.z);
			x += b.size.x * t.localScale.x;
		}
	}
}
