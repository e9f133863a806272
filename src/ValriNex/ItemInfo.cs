/*
 * Describes an item by ID, type, name and icon path, with a copy constructor and a check for
 * whether the icon path parses as an absolute URI.
 */
using System;

namespace ValriNex
{
	/// <summary>
	/// アイテム情報.
	/// </summary>
	public class ItemInfo
	{
		public ItemInfo()
		{
			itemID = 0;
			itemType = 0;
			iconResourcePath = string.Empty;
			name = string.Empty;
		}
		
		public ItemInfo(ItemInfo info)
		{
			name = info.name;
			itemID = info.itemID;
			itemType = info.itemType;
			iconResourcePath = info.iconResourcePath;
		}
		
		/// <summary>
		/// アイテムID.
		/// </summary>
		public int itemID{ get; set; }
		
		/// <summary>
		/// アイテムタイプ
		/// </summary>
		public int itemType{ get; set; }

		/// <summary>
		/// 説明.
		/// </summary>
		public string name{ get; set; }

		/// <summary>
		/// アイコンパス
		/// </summary>
		public string iconResourcePath{ get; set; }

		/// <summary>
		/// iconResourcePath が Httpリソース指定かどうか.
		/// </summary>
		public bool isHttpResourcePath 
		{
			get 
			{
				string scheme;
				try
				{
					// The Uri constructor throws for null or relative strings, and that is treated
					// as having no scheme. Any absolute URI with any scheme counts as true, not
					// only http.
					Uri uri = new Uri(iconResourcePath);
					scheme = uri.Scheme;
				}
				catch(Exception)
				{
					scheme = string.Empty;
				}

				return !String.IsNullOrEmpty(scheme);
			}
		}
	
		public override string ToString()
		{
			return string.Format("[itemID:{0}, path:{1}]", itemID, iconResourcePath);
		}
	}
}
