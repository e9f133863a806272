using UnityEngine;
using System.Collections.Generic;
using Prirerex;

namespace ValriNex
{
	/// <summary>
	/// Parent of the prayers' voice text balloons. One balloon per location: a new text replaces the one
	/// still shown there.
	/// </summary>
	public class VoiceTextBalloonParent : MonoBehaviour
	{
		List<VoiceTextBalloon> balloons = new List<VoiceTextBalloon>();

		/// <summary>
		/// Shows the text of the prayer's voice type above location; a voice type with no text
		/// shows nothing.
		/// </summary>
		public void AddPrayerVoiceText(CharacterDataMaker maker, PrayerInfo info, PrayerVoiceType type, VoiceTextBalloon.BalloonType btype, Transform location)
		{
			string text = maker.GetPrayerVoiceText(info.prayerResourceInfo, type);
			if (string.IsNullOrEmpty(text)) {
				return;
			}

			// Balloons already destroyed are dropped from the list first.
			balloons.RemoveAll(_b => _b == null);
			VoiceTextBalloon old = balloons.Find(_b => _b.location == location);
			if (old != null) {
				balloons.Remove(old);
				old.Hide();
			}

			VoiceTextBalloon balloon = VoiceTextBalloon.Make();
			Util.AddChildKeepLocalParam(gameObject, balloon.gameObject);
			balloon.Show(text, btype, location);
			balloons.Add(balloon);
		}
	}
}
