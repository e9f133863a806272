/*
 * Sets the three header labels of the gacha result screen to the inspector strings for the current
 * rescue mode. The labels are looked up again by child name on every call.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex
{
	/// <summary>
	/// ガチャ結果の画面上部に出すメッセージ.
	/// </summary>
	public class GRMessage : MonoBehaviour
	{
		[UnityEngine.Header("祈り人1人選ぶときの文言")]
		public string prayer1ModeLabel1 = "救出できるのは一人だけ1";
		public string prayer1ModeLabel2 = "救出できるのは一人だけ2";
		public string prayer1ModeLabel3 = "救出できるのは一人だけ3";

		[UnityEngine.Header("{0}が残り人数に変わる")]
		[UnityEngine.Header("祈り人3人選ぶときの文言")]
		public string prayer3ModeLabel1 = "救出できるのは一人だけ1";
		public string prayer3ModeLabel2 = "救出できるのは一人だけ1";
		public string prayer3ModeLabel3 = "救出できるのは一人だけ1";

		public void UpdateText(PrayerRescueMode mode)
		{
			UILabel label1 = Prirerex.Util.FindAndGetComponent<UILabel>(this.gameObject,"label1",true);
			UILabel label2 = Prirerex.Util.FindAndGetComponent<UILabel>(this.gameObject,"label2",true);
			UILabel label3 = Prirerex.Util.FindAndGetComponent<UILabel>(this.gameObject,"label3",true);
			if (mode == PrayerRescueMode.Prayer1) {
				label1.text = this.prayer1ModeLabel1;
				label2.text = this.prayer1ModeLabel2;
				label3.text = this.prayer1ModeLabel3;
			}
			else if (mode == PrayerRescueMode.Prayer5) {
				label1.text = this.prayer3ModeLabel1;
				label2.text = this.prayer3ModeLabel2;
				label3.text = this.prayer3ModeLabel3;
			}
			else {
				Prirerex.Log.Error("mode:{0}",mode);
			}
		}
	}
}
