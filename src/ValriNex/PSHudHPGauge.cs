/*
 * A HUD gauge showing HP as a SpriteGauge plus a now/max label. The label is refreshed when the
 * maximum or the value changes and on each change of the gauge's tween.
 */
namespace ValriNex
{
	using UnityEngine;
	
	
	
	public class PSHudHPGauge : MonoBehaviour
	{
		private UILabel gaugeLabel;
		private SpriteGauge hudGauge;



		public PSHudHPGauge()
		{
		}

		private void Awake()
		{
			this.gaugeLabel = Prirerex.Util.FindAndGetComponent<UILabel>(this.gameObject, "GaugeLabel");
			this.hudGauge = Prirerex.Util.FindAndGetComponent<SpriteGauge>(this.gameObject, "Gauge");
		}




		private void Start()
		{
			// Subscribed in Start, after Awake has found the gauge, so the label follows the gauge
			// while it animates.
			this.hudGauge.tweenGauge.onChangeValue += OnTweenChange;
		}



		public void SetMaxHP(int maxhp)
		{
			this.hudGauge.maxValue = maxhp;
			this.UpdateLabel();
		}


		public void SetHP(int hp)
		{
			this.hudGauge.SetValue(hp);
			this.UpdateLabel();
		}

		public int GetTextHP()
		{
			// Truncates toward zero: a nowValue of 42.6 gives 42, while the label rounds it to 43.
			return (int)this.hudGauge.nowValue;
		}

		public void StartAnimation(int hp1, int hp2)
		{
			this.hudGauge.StartAnimation(hp1, hp2);
		}


		private void UpdateLabel()
		{
			// Both values are rounded to whole numbers; for example, 42.6 of 100 shows 43/100.
			this.gaugeLabel.text = string.Format("{0}/{1}", Mathf.RoundToInt(this.hudGauge.nowValue), Mathf.RoundToInt(this.hudGauge.maxValue));
		}


		private void OnTweenChange()
		{
			this.UpdateLabel();
		}
	}
}
