/*
 * Lists the names of the PrayerVoiceType enum in a MenuList drawn by OnGUI and raises onSelect
 * when one is picked. selectPrayerVoiceType converts the selected row back into the enum value.
 */
using System;
using System.Collections.Generic;
using ValriNex;
using UnityEngine;

namespace Test.PV
{
	[ExecuteInEditMode]
	public class SelectVoiceMenu : MonoBehaviour
	{
		public Rect position;

		public Rect viewRect;

		private MenuList menuList;

		public event System.Action onSelect;

		/// <summary>
		/// Holds PrayerVoiceType names in menu row order.
		/// </summary>
		public List<string> prayerIDList
		{
			get;
			private set;
		}

		public PrayerVoiceType selectPrayerVoiceType
		{
			get
			{
				if (this.menuList.selectRow < 0)
				{
					return PrayerVoiceType.None;
				}
				string name = this.prayerIDList[this.menuList.selectRow];
				// The row indexes prayerIDList, which was filled in the same order as the menu
				// items, and the name is parsed back ignoring case.
				return (PrayerVoiceType)Enum.Parse(typeof(PrayerVoiceType), name, true);
			}
		}

		private void Awake()
		{
			this.menuList = new MenuList();
			this.menuList.titleCaption = "音声一覧";
			this.menuList.onSelectItem += new Action(this.OnSelectItem);
			this.menuList.positionIsRelative = true;
			this.menuList.SetUseSavedScrollPosition(true, "SelectPrayerMenu");
			this.prayerIDList = new List<string>();
		}

		public void AddPrayerVoiceType()
		{
			// Both the menu and the list are cleared first, so repeated calls do not duplicate
			// rows.
			this.menuList.Clear();
			this.prayerIDList.Clear();
			this.prayerIDList.AddRange(Prirerex.Util.EnumNameArray<PrayerVoiceType>());
			this.prayerIDList.ForEach(delegate(string _s)
			{
				this.menuList.AddItem(string.Format("{0}", _s));
			});
		}

		private void OnGUI()
		{
			if (this.menuList == null)
			{
				return;
			}
			this.menuList.position = this.position;
			this.menuList.viewRect = this.viewRect;
			this.menuList.OnGUI();
		}

		private void OnSelectItem()
		{
			if (this.onSelect != null)
			{
				this.onSelect();
			}
		}
	}
}
