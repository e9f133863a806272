namespace ValriNex {
using UnityEngine;

/// <summary>
/// An anchor utility that can be used to make one object stick to another. This is an improved version of
/// UIAnchor and will work even if the target object is a world-positioned object, and not necessarily a child.
/// </summary>

[ExecuteInEditMode]
public class ObjectAnchor2D : MonoBehaviour
{
	public enum AnchorType
	{
		Normal,
		FixedZ,
	}


	public bool anchorEnabled
	{
		get
		{
			return(anchorTransform != null);
		}
	}

	// AnchorTransform.
	public Transform anchorTransform;

	// Zを固定にした場合のZ座標.
	public float anchorZPosition;

	public AnchorType anchorType;

	/// <summary>
	/// Runs every frame in edit mode too, because of ExecuteInEditMode.
	/// </summary>
	void Update ()
	{
		UpdateAnchor();
	}

	public void SetAnchorFixedZ(Transform t, float z)
	{
		anchorType = AnchorType.FixedZ;
		anchorTransform = t;
		anchorZPosition = z;
	}

	public void SetAnchorNormal(Transform t)
	{
		anchorType = AnchorType.Normal;
		anchorTransform = t;
		// Clears the stored z so a later switch to FixedZ does not reuse a stale value.
		anchorZPosition = 0f;
	}

	public void UpdateAnchor()
	{
		if( anchorTransform == null )
		{
			return;
		}

		switch( anchorType )
		{
		// Follows the target's x and y but keeps z fixed at anchorZPosition.
		case AnchorType.FixedZ:
			{
				var p = anchorTransform.position;
				p.z = anchorZPosition;
				transform.position = p;
			}
			break;

		case AnchorType.Normal:
			transform.position = anchorTransform.position;
			break;
		}
	}
}
}
