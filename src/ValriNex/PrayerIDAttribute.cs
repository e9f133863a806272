using UnityEngine;

namespace ValriNex{
	/// <summary>
	/// Marks a field for prayer id editing in the inspector.
	/// </summary>
	public class PrayerIDAttribute : PropertyAttribute{}
}
