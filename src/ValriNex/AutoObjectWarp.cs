/*
 * Wraps child objects around a box in the parent's local space. Every frame, in edit mode as well,
 * a child past an enabled side of the box is moved by the box length to the opposite side, one
 * axis at a time. setParams derives the box length and center from the min and max corners and
 * runs in Start. The change methods only set the corners, so setParams must be called after them
 * for a new box to take effect. changeLoop switches single sides on or off by string name.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ValriNex
{
	[ExecuteInEditMode]
	public class AutoObjectWarp : MonoBehaviour
	{
		public Vector3 areaPosMin = new Vector3 (-100, -10, -1) ;
		public Vector3 areaPosMax = new Vector3 (100, 10, 1) ;
		public bool loopXL = true ;
		public bool loopXR = true ;
		public bool loopYT ;
		public bool loopYB ;
		public bool loopZF ;
		public bool loopZR ;
		public bool objLoop = true ;

		private int childCount ;
		public bool gizmoDraw ;

		private Vector3 areaLength ;
		private Vector3 centerDiff ;
		private static Dictionary<string, int> aod ;

		void  Start ()
		{
			objLoop = true ;

			setParams();
		}

		void  Update ()
		{
			if(objLoop)
			{
				childCount = transform.childCount ;
				for(int i = 0 ; i < childCount ; i++)
				{
					GameObject childar = transform.GetChild(i).gameObject ;
					Vector3 pos = childar.transform.localPosition ;
					if(loopXL && childar.transform.localPosition.x < areaPosMin.x)
					{
						// Moving by the full length keeps the child's offset past the edge: with
						// min -100 and max 100, x -101 becomes 99.
						pos.x += areaLength.x ;
					}
					else if(loopXR && childar.transform.localPosition.x > areaPosMax.x)
					{
						pos.x -= areaLength.x ;
					}
					if(loopYB && childar.transform.localPosition.y < areaPosMin.y)
					{
						pos.y += areaLength.y ;
					}
					else if(loopYT && childar.transform.localPosition.y > areaPosMax.y)
					{
						pos.y -= areaLength.y ;
					}
					if(loopZF && childar.transform.localPosition.z < areaPosMin.z)
					{
						pos.z += areaLength.z ;
					}
					else if(loopZR && childar.transform.localPosition.z > areaPosMax.z)
					{
						pos.z -= areaLength.z ;
					}
					// Writes the position only when a side actually wrapped.
					if(pos != childar.transform.localPosition)
					{
						childar.transform.localPosition = pos ;
					}
				}
			}
		}

		public void  setParams ()
		{
			areaLength = areaPosMax - areaPosMin ;
			centerDiff = (areaPosMax + areaPosMin) / 2.0f ;
		}

		public void  changeAreaMin (Vector3 areaMin)
		{
			areaPosMin = areaMin ;
		}
		public void  changeAreaMax (Vector3 areaMax)
		{
			areaPosMax = areaMax ;
		}

		/// <summary>
		/// Strings that match no case are ignored.
		/// </summary>
		public void  changeLoop (string str)
		{
			switch(str)
			{
			case "XL_ON" :
				loopXL = true ;
				break;
			case "XL_OFF" :
				loopXL = false ;
				break;
			case "XR_ON" :
				loopXR = true ;
				break;
			case "XR_OFF" :
				loopXR = false ;
				break;
			case "YT_ON" :
				loopYT = true ;
				break;
			case "YT_OFF" :
				loopYT = false ;
				break;
			case "YB_ON" :
				loopYB = true ;
				break;
			case "YB_OFF" :
				loopYB = false ;
				break;
			case "ZF_ON" :
				loopZF = true ;
				break;
			case "ZF_OFF" :
				loopZF = false ;
				break;
			case "ZR_ON" :
				loopZR = true ;
				break;
			case "ZR_OFF" :
				loopZR = false ;
				break;
			}
		}
		void  OnDrawGizmos ()
		{
			if(gizmoDraw)
			{
				// Draws the wire box at the object's world position plus the local center offset,
				// using the values from the last setParams call.
				Vector3 center = transform.position + centerDiff;
				Gizmos.color = Color.blue;
				Gizmos.DrawWireCube(center, areaLength);
			}
		}
	}
}
