/*
 * Shows the Lv1 to Lv5 child that matches the tiredness level and hides the others, so a level
 * outside 1 to 5 hides all five. The children are looked up by name on every call.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex
{
	/// <summary>
	/// 疲労度管理
	/// </summary>
	public class TirednessIcon : MonoBehaviour {

		
		/// <summary>
		/// Sets the tiredness level.
		/// </summary>
		/// <param name="level">Level.</param>
		public void SetTirednessLevel(int level){
			Util.Find(gameObject, "Lv1").SetActive(level == 1 ? true : false);
			Util.Find(gameObject, "Lv2").SetActive(level == 2 ? true : false);
			Util.Find(gameObject, "Lv3").SetActive(level == 3 ? true : false);
			Util.Find(gameObject, "Lv4").SetActive(level == 4 ? true : false);
			Util.Find(gameObject, "Lv5").SetActive(level == 5 ? true : false);
		}
			
	}
}
