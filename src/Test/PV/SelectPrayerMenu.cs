/*
 * Lists every DefPrayer prayer ID in a MenuList drawn by OnGUI and raises onSelect when an entry
 * is chosen. selectPrayerID maps the selected row back to an ID.
 */
using System.Collections.Generic;

using UnityEngine;

using ValriNex;

namespace Test.PV
{
[ExecuteInEditMode]
public class SelectPrayerMenu : MonoBehaviour
{
	public Rect position;
	public Rect viewRect;

	private MenuList menuList;

	public event System.Action onSelect;

	void Awake()
	{
		this.menuList = new MenuList();
		this.menuList.titleCaption = "祈り人一覧";
		this.menuList.onSelectItem += OnSelectItem;
		this.menuList.positionIsRelative = true;
		this.menuList.SetUseSavedScrollPosition( true, "SelectPrayerMenu" );
		this.prayerIDList = new List<string>();
	}

	public void AddAllPrayer()
	{
		this.prayerIDList.Clear();
		foreach ( DefPrayer.Row row in DefPrayer.masterTable )
		{
			this.menuList.AddItem( string.Format( "{0}", row.prayerID ) );
			this.prayerIDList.Add( row.prayerID );
		}
	}
	void OnGUI()
	{
		// Skips drawing while Awake has not yet created the menu.
		if ( this.menuList == null )
			return;
		this.menuList.position = this.position;
		this.menuList.viewRect = this.viewRect;
		this.menuList.OnGUI();
	}
	void OnSelectItem()
	{
		if ( this.onSelect != null )
			this.onSelect();
	}

	public List<string> prayerIDList { get; private set; }
	public string selectPrayerID
	{
		get
		{
			// No selection gives an empty string. Otherwise the row indexes DefPrayer.masterTable
			// directly, which matches because AddAllPrayer adds items in table order.
			if ( this.menuList.selectRow < 0 )
				return string.Empty;
			return DefPrayer.masterTable[this.menuList.selectRow].prayerID;
		}
	}
}

}
