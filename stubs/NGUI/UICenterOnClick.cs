// Stand-in for NGUI (UICenterOnClick): a plain replacement so the game's scripts run outside Unity.
using UnityEngine;

/// <summary>On a click, springs the panel above so this object comes to the middle of its clip.</summary>
public class UICenterOnClick : MonoBehaviour
{
	void OnClick()
	{
		UIPanel panel = NGUITools.FindInParents<UIPanel>(gameObject);
		if (panel == null) return;
		Vector3 cp = panel.cachedTransform.InverseTransformPoint(transform.position);
		Vector4 clip = panel.finalClipRegion;
		Vector3 offset = cp - new Vector3(clip.x, clip.y, cp.z);
		UIScrollView sv = panel.GetComponent<UIScrollView>();
		if (sv != null)
		{
			if (!sv.canMoveHorizontally) offset.x = 0f;
			if (!sv.canMoveVertically) offset.y = 0f;
		}
		SpringPanel.Begin(panel.cachedGameObject, panel.cachedTransform.localPosition - offset, 6f);
	}
}
