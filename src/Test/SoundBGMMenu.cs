/*
 * An IMGUI list of BGM IDs that also runs in edit mode. Initialize fills it from
 * DefSoundBGM.masterTable, OnGUI applies the position rects each frame, and selectRow maps the
 * selected index back to the table row.
 */
using UnityEngine;
using Prirerex;

namespace Test
{
	/// <summary>
	/// BGMを切り替えるメニュー
	/// </summary>
	[ExecuteInEditMode]
	public class SoundBGMMenu : MonoBehaviour
	{
		public Rect position;
		public Rect viewRect;
		MenuList menuList;

		public event System.Action onSelect;

		void Awake()
		{
			menuList = new MenuList();
			menuList.titleCaption = "BGM一覧";
			menuList.onSelectItem += OnSelectItem;
		}
		public void Initialize()
		{
			menuList.Clear();
			
			foreach( Game.DefSoundBGM.Row row in Game.DefSoundBGM.masterTable )
			{
				menuList.AddItem( row.bgmID );
			}
		}

		void OnGUI()
		{
			if( menuList == null )
				return;
			
			menuList.position = position;
			menuList.viewRect = viewRect;
			menuList.OnGUI();
		}

		public Game.DefSoundBGM.Row selectRow
		{
			get
			{
				if( menuList.selectRow < 0 )
					return null;
				
				// The index maps to the right row only because the items were added in table
				// order; a negative selection returns null.
				return Game.DefSoundBGM.masterTable[menuList.selectRow];
			}
		}

		void OnSelectItem()
		{
			if( onSelect != null )
				onSelect();
		}
	}
}
