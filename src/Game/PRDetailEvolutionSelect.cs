/*
 * Lays out one button per evolution stage and tracks the selected prayer. A button click first
 * marks the selection and then passes it on to onSelect. SetPrayers clears the selection, so
 * SetSelect must follow it before currentPrayerInfo holds a prayer.
 */
using UnityEngine;
using System;

namespace Game
{
	public class PRDetailEvolutionSelect : MonoBehaviour
	{
		PRDetailPrayerButton[] prayerButtons;
		UIGrid uiGrid;

		public Action<PRPrayerInfo> onSelect;


		void Awake()
		{
			uiGrid = Prirerex.Util.FindAndGetComponent<UIGrid>(gameObject, "grid");
			prayerButtons = Prirerex.Util.FindComponentsNumbering<PRDetailPrayerButton>(gameObject, "btn{0}");
			foreach(var button in prayerButtons)
			{
				button.onClick += OnClickButton;
			}
		}


		public void SetPrayers(int maxevolutionlevel, PRPrayerInfo[] prayers)
		{
			int i = 0;
			// The buttons are covered in three passes: filled buttons, then visible empty slots up
			// to maxevolutionlevel, then hidden buttons. With 4 buttons, 1 prayer and
			// maxevolutionlevel 2, button 0 shows the prayer, buttons 1 and 2 are empty slots, and
			// button 3 is hidden.
			for(;i<prayers.Length && i < prayerButtons.Length && i <= maxevolutionlevel;i++)
			{
				prayerButtons[i].gameObject.SetActive(true);
				prayerButtons[i].SetPrayer(prayers[i]);
				prayerButtons[i].SetLabelVisible(maxevolutionlevel >= 1);
			}
			for(;i<prayerButtons.Length && i <= maxevolutionlevel;i++)
			{
				prayerButtons[i].gameObject.SetActive(true);
				prayerButtons[i].HidePrayer();
			}
			for(;i<prayerButtons.Length;i++)
			{
				prayerButtons[i].gameObject.SetActive(false);
			}
			
			uiGrid.Reposition();
			currentPrayerInfo = null;
		}

		public void SetSelect(PRPrayerInfo info)
		{
			currentPrayerInfo = info;
			foreach(var button in prayerButtons)
			{
				button.SetSelect(button.prayerInfo == info);
			}
		}

		void OnClickButton(PRPrayerInfo info)
		{
			SetSelect(info);
			if( onSelect != null)
			{
				onSelect(info);
			}
		}

		public PRPrayerInfo currentPrayerInfo{private set; get;}
	}
}
