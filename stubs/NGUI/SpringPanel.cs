// Stand-in for NGUI (SpringPanel): a plain replacement so the game's scripts run outside Unity.
using UnityEngine;

/// <summary>Springs a panel's object to a target local position, shifting the panel's clip offset back as it
/// goes (the content scrolls, the clip stays), then stops.</summary>
[RequireComponent(typeof(UIPanel))]
public class SpringPanel : MonoBehaviour
{
	Vector3 target = Vector3.zero;
	float strength = 10f;

	UIPanel mPanel;
	UIScrollView mDrag;

	void Awake()
	{
		mPanel = GetComponent<UIPanel>();
		mDrag = GetComponent<UIScrollView>();
	}

	void Update()
	{
		float delta = Time.unscaledDeltaTime;
		Vector3 before = transform.localPosition;
		// Moves a share of the way each frame: the larger the strength, the faster.
		Vector3 after = Vector3.Lerp(before, target, 1f - Mathf.Exp(-strength * delta));
		bool done = (target - after).sqrMagnitude < 0.0001f;
		if (done) after = target;

		Vector3 offset = after - before;
		transform.localPosition = after;
		if (mPanel != null)
		{
			Vector2 co = mPanel.clipOffset;
			co.x -= offset.x;
			co.y -= offset.y;
			mPanel.clipOffset = co;
		}
		if (mDrag != null) mDrag.UpdateScrollbars(false);

		if (done) enabled = false;
	}

	/// <summary>Starts (or retargets) the spring on an object.</summary>
	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		return sp;
	}
}
