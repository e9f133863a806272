/*
 * Holds a stage reference and pos and num values, each defaulting to 1.
 */
using Newtonsoft.Json;
using UnityEngine;
using Prirerex;

namespace Game
{
	public class PrayerDropView : MonoBehaviour
	{
		public HomeStage stage;
		public int pos = 1;
		public int num = 1;
	}
}
