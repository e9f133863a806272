/*
 * Stretches and positions this object to fill a box whose left and right edges are the x positions
 * of leftAnchor and rightAnchor and whose top and bottom are the y positions of topAnchor and
 * bottomAnchor, each plus its own offset. The object is placed at the box center with z 0, then
 * shifted by centerOffset, and its scale is set to the box's width and height. It runs every frame
 * in edit mode; in play mode with startOnly it runs once in Start and then disables itself.
 */
namespace ValriNex {
using UnityEngine;

/// <summary>
/// An anchor utility that can be used to make one object stick to another. This is an improved version of
/// UIAnchor and will work even if the target object is a world-positioned object, and not necessarily a child.
/// </summary>
[ExecuteInEditMode]
public class ObjectAnchor : MonoBehaviour
{	
	public Transform leftAnchor;
	public float leftOffset;
	public Transform rightAnchor;
	public float rightOffset;
	public Transform topAnchor;
	public float topOffset;
	public Transform bottomAnchor;
	public float bottomOffset;	
	public Vector3 centerOffset = Vector3.zero;
	// 開始時に実行するか.
	public bool startOnly = true;

	private Transform mTransform;

	void Start () 
	{
		UpdateAnchor();		
		if( Application.isPlaying && startOnly )
		{
			enabled = false;			
		}
	}

	void Update () 
	{			
		UpdateAnchor();		
	}
	
	private void UpdateAnchor()
	{
		if(mTransform == null)
		{
			mTransform = transform;
		}			
		
		var left = Vector2.zero;
		var right = Vector2.zero;
		if( leftAnchor != null)
		{
			left.x = leftAnchor.position.x + leftOffset;
		}
		else
		{
			// Any missing anchor stops the update, leaving position and scale unchanged.
			return;
		}
		
		if( topAnchor != null)
		{
			left.y = topAnchor.position.y  + topOffset;
		}
		else
		{
			return;
		}
		
		if( rightAnchor != null)
		{
			right.x = rightAnchor.position.x  + rightOffset;
		}
		else
		{
			return;
		}
		
		if( bottomAnchor != null)
		{
			right.y = bottomAnchor.position.y  + bottomOffset;
		}
		else
		{
			return;
		}
		
		// Left edge at x 2 and right at x 6 gives center x 4 and x scale 4.
		mTransform.position = new Vector3((left.x + right.x) * 0.5f, (left.y + right.y) * 0.5f, 0) + centerOffset;
		// Height is top minus bottom, so top at y 5 and bottom at y 1 give y scale 4; a top below
		// the bottom gives a negative scale.
		mTransform.localScale = new Vector3(right.x - left.x, left.y - right.y, 1);
	}
	
	public void SetAllAnchor(Transform t)
	{
		leftAnchor   = t;
		rightAnchor  = t;
		bottomAnchor = t;
		topAnchor    = t;
		
		NGUITools.SetDirty(this);
	}

	public void SetOffset(float left, float top, float right, float bottom)
	{
		leftOffset	 = left;
		topOffset    = top;
		rightOffset  = right;
		bottomOffset = bottom;
		
		NGUITools.SetDirty(this);
	}

	public void SetAnchor(Transform left, Transform top, Transform right, Transform bottom)
	{
		leftAnchor	 = left;
		topAnchor    = top;
		rightAnchor  = right;
		bottomAnchor = bottom;
		
		NGUITools.SetDirty(this);
	}
	
	// =======================================
	// 呼び出しのみ.
	// =======================================
	public void Reset()
	{
		leftAnchor	 = null;
	    rightAnchor  = null;
		topAnchor    = null;
		bottomAnchor = null;
		
		leftOffset	 = 0;
		rightOffset  = 0;
		topOffset    = 0;
		bottomOffset = 0;		
	}
}
}
