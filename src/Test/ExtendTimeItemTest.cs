/*
 * Test scene that finds the ExtendTimeItem on the child named ExtendTimeItem1 and adds a debug
 * button that plays its touch animation.
 */
using UnityEngine;
using ValriNex;
using Prirerex;

namespace Test 
{
	/// <summary>
	/// 時間を延ばすアイテム
	/// </summary>
    public class ExtendTimeItemTest : MonoBehaviour
    {
    	private ExtendTimeItem extendItem;
    	
    	private DebugGUI debugGUI;
    
		/// <summary>
		/// アウェイク
		/// </summary>
		void Awake()
		{
		    this.debugGUI  = gameObject.AddComponent<DebugGUI>();
		    
			this.extendItem = Util.FindAndGetComponent<ExtendTimeItem>(gameObject, "ExtendTimeItem1", true);
			
			debugGUI.AddButton("Touch", () => {
					this.extendItem.PlayTouchAnimation();
				});
		}
    }
}
