// Stand-in for NGUI (UIDragObject): a plain replacement so the game's scripts run outside Unity.
using UnityEngine;

/// <summary>Moves a target by the drags its object receives; after release the movement carries on and dies away.</summary>
public class UIDragObject : MonoBehaviour
{
	/// <summary>The transform moved; this object's when not set.</summary>
	public Transform target;

	Vector3 mMomentum = Vector3.zero;
	bool mPressed = false;

	Transform GetTarget()
	{
		return target != null ? target : transform;
	}

	void OnPress(bool pressed)
	{
		if (!enabled) return;
		mPressed = pressed;
		if (pressed) mMomentum = Vector3.zero;
	}

	void OnDrag(Vector2 delta)
	{
		if (!enabled || !mPressed) return;
		Transform t = GetTarget();
		Vector3 offset = new Vector3(delta.x, delta.y, 0f);
		Camera cam = UICamera.currentCamera;
		if (cam != null) offset = cam.ScreenToWorldPoint(offset) - cam.ScreenToWorldPoint(Vector3.zero);
		if (t.parent != null) offset = t.parent.InverseTransformPoint(offset) - t.parent.InverseTransformPoint(Vector3.zero);
		offset.z = 0f;
		t.localPosition += offset;
		mMomentum = offset;
	}

	void Update()
	{
		if (mPressed || mMomentum == Vector3.zero) return;
		GetTarget().localPosition += mMomentum;
		mMomentum *= Mathf.Pow(0.9f, Time.unscaledDeltaTime * 30f);
		if (mMomentum.magnitude < 0.01f) mMomentum = Vector3.zero;
	}

	/// <summary>Stops the drag and any movement left from it.</summary>
	public void CancelMovement()
	{
		mPressed = false;
		mMomentum = Vector3.zero;
	}
}
