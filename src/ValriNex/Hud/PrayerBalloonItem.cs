/*
 * Holds one balloon side's three message variants (normal, glad and alert) and shows only the
 * child that matches the requested type.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex.Hud
{
	public class PrayerBalloonItem : MonoBehaviour
	{
		private GameObject goNormal;
		private GameObject goGlad;
		private GameObject goAlert;

		void Awake () {
			goNormal = Util.Find(gameObject, "Normal");
			goGlad = Util.Find(gameObject, "Glad");
			goAlert = Util.Find(gameObject, "Alert");
		}

		public void SetMessageType(PrayerBalloonDialog.MessageType type){
			// With None, all three children would end up hidden, which this assertion flags.
			Log.Assert(type == PrayerBalloonDialog.MessageType.Normal || 
			           type == PrayerBalloonDialog.MessageType.Glad || 
			           type == PrayerBalloonDialog.MessageType.Alert);
			goNormal.SetActive(type == PrayerBalloonDialog.MessageType.Normal);
			goGlad.SetActive(type == PrayerBalloonDialog.MessageType.Glad);
			goAlert.SetActive(type == PrayerBalloonDialog.MessageType.Alert);
		}
	}
}
