using UnityEngine;

namespace Game
{
	/// <summary>
	/// A relay point of the relation lines on a page: its line parts (the children) are shown only
	/// once every prayer box it links has been met.
	/// </summary>
	public class PRRelationLinePoint : MonoBehaviour
	{
		[SerializeField]
		private PRPrayerBoxPoint[] mPrayerBoxPoints = new PRPrayerBoxPoint[0];

		public void UpdateRelationLine(PRRelationData info)
		{
			bool active = true;
			foreach (PRPrayerBoxPoint box in this.mPrayerBoxPoints)
			{
				if (box != null && !box.GetIsComplete(info))
				{
					active = false;
				}
			}
			// The children are switched, not this object, so the page still finds the point on its
			// next update.
			for (int i = 0; i < this.transform.childCount; i++)
			{
				this.transform.GetChild(i).gameObject.SetActive(active);
			}
		}
	}
}
