namespace ValriNex {
using UnityEngine;
using Pivot = UIWidget.Pivot;

/// <summary>
/// An anchor utility that can be used to make one object stick to another. This is an improved version of
/// UIAnchor and will work even if the target object is a world-positioned object, and not necessarily a child.
/// </summary>

[ExecuteInEditMode]
public class ObjectAnchorBoxCollider2D : MonoBehaviour
{
	public BoxCollider2D boxCollider2D;

	public Pivot mPivot = Pivot.Center;

	public Pivot pivot
	{
		get
		{
			return mPivot;
		}
		set
		{
			mPivot = value;
			NGUITools.SetDirty(gameObject);
		}
	}

	void Update ()
	{
		if( boxCollider2D == null )
		{
			return;
		}

		// The pivot offset goes from 0 to 1 per axis, so subtracting 0.5 measures from the
		// collider centre; e.g. x 1 with size.x 2 gives +1.
		var o = LayoutUtil.GetPivotOffset(mPivot);
		var size = boxCollider2D.size;
		
		var offset = new Vector2((o.x- 0.5f) * size.x, (o.y - 0.5f) * size.y) + boxCollider2D.center;

		// Converts the collider-local point to world space, so the collider's rotation and scale
		// are applied.
		var v = boxCollider2D.transform.localToWorldMatrix.MultiplyPoint3x4(offset);

		transform.position = v;
	}


}
}
