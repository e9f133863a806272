using UnityEngine;

namespace Game
{
	/// <summary>
	/// The icon of a prayer: the prayer's icon image on the UITexture of this object or its
	/// children.
	/// </summary>
	public class PrayerIcon : MonoBehaviour
	{
		public const string PrefabPath = "UI/PrayerIcon";

		UITexture uiTexture
		{
			get
			{
				return Prirerex.Util.GetCompontInChildren<UITexture>(this.gameObject, true);
			}
		}

		/// <summary>
		/// Shows the icon of the prayer; null clears the icon.
		/// </summary>
		public void SetPrayerParam(GameData.PrayerParam param)
		{
			if (param == null || param.master == null || param.param == null)
			{
				this.uiTexture.mainTexture = null;
				return;
			}
			GeneAsset.GetPrayerIcon(this.uiTexture, param);
		}

		public void SetPrayerParam(int master_prayer_id, int evolution_level)
		{
			GeneAsset.GetPrayerIcon(this.uiTexture, master_prayer_id, evolution_level);
		}

		/// <summary>
		/// Makes a new icon from its prefab.
		/// </summary>
		public static PrayerIcon create()
		{
			GameObject go = Prirerex.Util.ResourceInstantiate<GameObject>(PrefabPath, true);
			return Prirerex.Util.AddComponentIfNotExist<PrayerIcon>(go);
		}

		/// <summary>
		/// Sets the icon "char_icon" under parent to the prayer, making it when parent has none.
		/// </summary>
		public static PrayerIcon CreateSet(GameObject parent, GameData.PrayerParam param)
		{
			GameObject go = Prirerex.Util.Find(parent, "char_icon", false);
			PrayerIcon icon;
			if (go != null)
			{
				icon = Prirerex.Util.AddComponentIfNotExist<PrayerIcon>(go);
			}
			else
			{
				icon = create();
				icon.name = "char_icon";
				icon.transform.parent = parent.transform;
				icon.transform.localPosition = Vector3.zero;
				icon.transform.localScale = Vector3.one;
			}
			icon.SetPrayerParam(param);
			return icon;
		}
	}
}
