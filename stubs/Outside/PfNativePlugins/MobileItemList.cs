// Stand-in for the native store plug-in's item list (PfNativePlugins.MobileItemList): a plain replacement so the game's scripts run outside Unity.
using System.Collections.Generic;

namespace PfNativePlugins
{
	public class MobileItemList
	{
		public class MobileItemData
		{
			public string portal_point;		// the store's price text
		}

		/// <summary>
		/// Store items by product id.
		/// </summary>
		public Dictionary<string, MobileItemData> table = new Dictionary<string, MobileItemData>();
	}
}
