/*
 * A debug button clones the GridScrollView's source item, adds it to the grid and repositions the
 * grid.
 */
using UnityEngine;
using Prirerex;
using ValriNex;

namespace Test
{
	public class ScrollBarTest : MonoBehaviour
	{
		DebugGUI debugGUI;
		GridScrollView gridScrollView;

		void Awake()
		{
			gridScrollView = Util.FindAndGetComponent<GridScrollView>( gameObject, "GridScrollView", true );

			debugGUI = gameObject.AddComponent<DebugGUI>();
			debugGUI.AddButton( "Button",  delegate(){
				GameObject item = gridScrollView.CloneSourceItem() ;
				gridScrollView.AddItem( item );
				gridScrollView.Reposition();
			});
		}

		void AddItems()
		{
			// Repeats the same steps three times, repositioning after every single add.
			for( int i = 0; i<3; i++ )
			{
				GameObject item = gridScrollView.CloneSourceItem() ;
				gridScrollView.AddItem( item );
				gridScrollView.Reposition();
			}
		}
	}
}
