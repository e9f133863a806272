/*
 * Copies anchorTransform's world position to this object each frame, skipping frames while
 * Time.timeScale is 0.01 or less.
 */
namespace ValriNex {
using UnityEngine;

[ExecuteInEditMode]
public class ObjectPositionAnchor : MonoBehaviour
{
	public Transform anchorTransform;

	void Update ()
	{
		if( anchorTransform == null )
		{
			return;
		}
		if( Time.timeScale <= 0.01f )
		{
			return;
		}
		
		transform.position = anchorTransform.position;
	}
	
	
}
}
