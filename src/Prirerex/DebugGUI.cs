using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prirerex
{
	/// <summary>
	/// Debug buttons and labels stacked at a side of the screen.
	/// </summary>
	public class DebugGUI : MonoBehaviour
	{
		public enum Pivot
		{
			LeftTop,
			RightTop
		}

		class Item
		{
			public string caption;
			public Action action;
		}

		public Pivot pivot = Pivot.LeftTop;
		public Vector2 buttonSize = new Vector2(200f, 30f);

		/// <summary>
		/// When false the buttons do nothing.
		/// </summary>
		public bool buttonEnabled = true;

		List<Item> itemList = new List<Item>();

		/// <summary>
		/// Adds a button; the returned index is for SetButtonCaption and RemoveButton.
		/// </summary>
		public int AddButton(string caption, Action action)
		{
			Item item = new Item();
			item.caption = caption;
			item.action = action;
			itemList.Add(item);
			return itemList.Count - 1;
		}

		/// <summary>
		/// Adds a heading that cannot be pressed.
		/// </summary>
		public int AddLabel(string caption)
		{
			return AddButton(caption, null);
		}

		public void SetButtonCaption(int index, string caption)
		{
			itemList[index].caption = caption;
		}

		public void RemoveButton(int index)
		{
			itemList.RemoveAt(index);
		}

		/// <summary>
		/// Number of buttons and labels.
		/// </summary>
		public int buttonCount{
			get{
				return itemList.Count;
			}
		}

		void OnGUI()
		{
			for(int i = 0; i < itemList.Count; i++)
			{
				Item item = itemList[i];
				Rect r = CalcDrawRect(i);

				if(item.action == null)
				{
					GUI.Label(r, item.caption);
					continue;
				}

				if(GUI.Button(r, item.caption) && buttonEnabled)
				{
					item.action();
				}
			}
		}

		Rect CalcDrawRect(int index)
		{
			float x = pivot == Pivot.LeftTop ? 0f : Screen.width - buttonSize.x;

			return new Rect(x, buttonSize.y * index, buttonSize.x, buttonSize.y);
		}
	}
}
