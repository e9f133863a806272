/*
 * Shows one named accessory under the Top/Parent hierarchy and hides the rest. If no child matches
 * the name, the whole Top object is hidden.
 */
using UnityEngine;

using Prirerex;

namespace Game
{
	//--------------------------------------------------------------
	public class SkitAccessory : MonoBehaviour
	{
		// 親.覆面
		GameObject goTop;
		
		// 親.
		GameObject goParent;

		//--------------------------------------------------------------
		void Awake()
		{
			// Both objects must exist; the other methods use them without checks.
			goTop = Util.Find(gameObject, "Top");
			goParent = Util.Find(goTop, "Parent");
		}
		
		//--------------------------------------------------------------
		public void Clear()
		{
			goTop.SetActive(false);
		}

		//--------------------------------------------------------------
		public void SetType(string type)
		{
			// Looked up by child name; a null result hides the accessory group entirely.
			GameObject obj = Util.Find(goParent, type, false);
			if( obj == null )
			{
				goTop.SetActive(false);
			}
			else
			{
				goTop.SetActive(true);
				
				// 不要を制御.
				for( int i = 0; i < goParent.transform.childCount; i++ )
				{
					// Every sibling is turned off first, so only the matched child stays visible.
					goParent.transform.GetChild(i).gameObject.SetActive(false);
				}
				
				// アクティブにする.
				obj.SetActive(true);
			}
		}
	}
}
