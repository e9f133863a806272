using UnityEngine;

namespace ValriNex{
	/// <summary>
	/// Marks a PrayerVoiceType field to be edited as a prayer voice type.
	/// </summary>
	public class PrayerVoiceTypeUIAttribute : PropertyAttribute{}
}
