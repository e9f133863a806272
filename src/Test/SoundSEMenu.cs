/*
 * An IMGUI list of SE IDs that also runs in edit mode. Initialize fills it from
 * DefSoundSE.masterTable, OnGUI draws it with the rects set in the inspector, and selecting an
 * item raises onSelect.
 */
using UnityEngine;
using Prirerex;

namespace Test
{
	/// <summary>
	/// SEを切り替えるメニュー
	/// </summary>
	[ExecuteInEditMode]
	public class SoundSEMenu : MonoBehaviour
	{
		public Rect position;
		public Rect viewRect;
		MenuList menuList;

		public event System.Action onSelect;

		void Awake()
		{
			menuList = new MenuList();
			menuList.titleCaption = "SE一覧";
			menuList.onSelectItem += OnSelectItem;
		}
		public void Initialize()
		{
			menuList.Clear();
			
			foreach( Game.DefSoundSE.Row row in Game.DefSoundSE.masterTable )
			{
				menuList.AddItem( row.seID );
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

		public Game.DefSoundSE.Row selectRow
		{
			get
			{
				if( menuList.selectRow < 0 )
					return null;
				
				// The selected index maps straight to the table row because Initialize adds rows
				// in table order; a value below 0 means nothing is selected, and null is returned.
				return Game.DefSoundSE.masterTable[menuList.selectRow];
			}
		}

		void OnSelectItem()
		{
			if( onSelect != null )
				onSelect();
		}
	}
}
