/*
 * Provides an immediate-mode GUI menu. MenuItem holds a button caption and layout options, and
 * MenuList lays out rows of these buttons inside a scroll view under a title box. OnGUI must be
 * called from a GUI pass; a click records the row and column and raises onSelectItem. When a prefs
 * key is set, the scroll position is saved to PlayerPrefs as JSON whenever it changes, and it can
 * be restored from there.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Prirerex;
using ValriNex;

namespace Test
{
	public class MenuItem
	{
		public string caption = string.Empty;
		public GUILayoutOption[] options = new GUILayoutOption[0];

		public MenuItem() { }

		public MenuItem(string c, params GUILayoutOption[] o)
		{
			caption = c;
			options = o;
		}
	}

	public class MenuList
	{
		public class PrefsData
		{
			public Vector2 scrollPosition;
		}

		public Action onGUIScrollView;
		public event Action onSelectItem;
		List<List<MenuItem>> lineItem;
		string prefsDataKey;

		public MenuList()
		{
			prefsDataKey = string.Empty;
			lineItem = new List<List<MenuItem>>();
			scrollPosition = Vector2.zero;
			// -1 marks that no row has been selected yet; Clear resets it to -1 as well.
			selectRow = -1;
			titleCaption = "タイトル";
			positionIsRelative = false;
		}

		public void SetUseSavedScrollPosition(bool flg, string key)
		{
			if (flg)
			{
				prefsDataKey = key;
				// Enabling with a key restores any position saved earlier under that key straight
				// away.
				LoadScrollPosition();
			}
			else
			{
				prefsDataKey = string.Empty;
			}
		}

		public Vector2 scrollPosition { get; set; }

		public int selectRow { get; set; }

		public int selectCol { get; set; }

		public string titleCaption { get; set; }

		public Rect position { get; set; }

		public bool positionIsRelative { get; set; }

		public Rect viewRect { get; set; }

		public void Clear()
		{
			lineItem.Clear();
			selectRow = -1;
		}

		public void AddItem(string str, params GUILayoutOption[] options)
		{
			MenuItem item = new MenuItem();
			item.caption = str;
			item.options = options;
			lineItem.Add(new List<MenuItem>() { item });
		}

		public void AddItem(List<MenuItem> row)
		{
			lineItem.Add(row);
		}

		public int itemCount { get { return lineItem.Count; } }

		public void OnGUI()
		{
			var prevViewPosition = scrollPosition;
			scrollPosition = GUI.BeginScrollView(ConvertToAbsoluteRect(position), prevViewPosition, viewRect, true, true);

			if (prevViewPosition != scrollPosition)
			{
				SaveScrollPosition();
			}

			GUI.Box(viewRect, string.Empty);
			GUILayout.BeginVertical();
			GUILayout.Box(titleCaption);
			if (onGUIScrollView != null) onGUIScrollView();

			int row = -1;
			int col = -1;
			// The row == -1 checks end both loops after the first click in this pass.
			for (int iRow = 0; iRow < lineItem.Count && row == -1; ++iRow)
			{
				GUILayout.BeginHorizontal();
				for (int iCol = 0; iCol < lineItem[iRow].Count && row == -1; ++iCol)
				{
					if (GUILayout.Button(lineItem[iRow][iCol].caption, lineItem[iRow][iCol].options))
					{
						// Clicks register only while onSelectItem has a handler; without one, the
						// buttons do nothing.
						if (onSelectItem != null)
						{
							row = iRow;
							col = iCol;
							break;
						}
					}
				}
				GUILayout.EndHorizontal();
			}
			GUILayout.EndHorizontal();

			GUI.EndScrollView();
			if (row != -1)
			{
				selectRow = row;
				selectCol = col;
				if (onSelectItem != null) onSelectItem();
			}
		}

		public void SaveScrollPosition()
		{
			if (string.IsNullOrEmpty(prefsDataKey)) return;
			var data = new PrefsData();
			data.scrollPosition = scrollPosition;
			var json = JsonUtil.ToJson(data, true, true);
			PlayerPrefs.SetString(prefsDataKey, json);
		}

		public void LoadScrollPosition()
		{
			if (string.IsNullOrEmpty(prefsDataKey)) return;
			var json = PlayerPrefs.GetString(prefsDataKey);
			// An empty or missing entry leaves the current scroll position unchanged.
			if (!string.IsNullOrEmpty(json))
			{
				var data = JsonUtil.ToObject<PrefsData>(json, true);
				scrollPosition = data.scrollPosition;
			}
		}

		public Rect ConvertToAbsoluteRect(Rect r)
		{
			if (!positionIsRelative) return r;
			// In relative mode the rect holds screen fractions; for example, x 0.5 on a 1280-wide
			// screen gives 640 pixels.
			Rect ra = new Rect(r.x * Screen.width, r.y * Screen.height, r.width * Screen.width, r.height * Screen.height);
			return ra;
		}
	}
}
