// Stand-in for NGUI (UIDragDropItem): a plain replacement so the game's scripts run outside Unity.
using UnityEngine;

/// <summary>An item moved by the drags its object receives between its press and its release.</summary>
public class UIDragDropItem : MonoBehaviour
{
	protected Transform mTrans;
	protected bool mPressed = false;

	protected virtual void Awake()
	{
		mTrans = transform;
	}

	protected virtual void OnPress(bool pressed)
	{
		mPressed = pressed;
	}

	protected virtual void OnDrag(Vector2 delta)
	{
		if (!enabled || !mPressed) return;
		Vector3 offset = new Vector3(delta.x, delta.y, 0f);
		Camera cam = UICamera.currentCamera;
		if (cam != null) offset = cam.ScreenToWorldPoint(offset) - cam.ScreenToWorldPoint(Vector3.zero);
		if (mTrans.parent != null) offset = mTrans.parent.InverseTransformPoint(offset) - mTrans.parent.InverseTransformPoint(Vector3.zero);
		offset.z = 0f;
		mTrans.localPosition += offset;
	}
}
