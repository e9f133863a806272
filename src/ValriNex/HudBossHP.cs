/*
 * Shows a boss's HP as a gauge plus current and maximum labels. Initialize snaps both gauges and
 * both labels to the enemy's values. UpdateHP animates the current gauge toward the new HP, and
 * each tween step rewrites the current label and raises the dead flag at zero.
 */
using UnityEngine;
using Game;
using Prirerex;

namespace ValriNex
{

public class HudBossHP : MonoBehaviour
{
	private HudGauge hpGaugeCurrent;
	private HudGauge hpGaugeBefore;
	
	private GameObject bossDead;
	
	private UILabel maxHPLabel;
	private UILabel currentHPLabel;

	private void Awake()
	{
		maxHPLabel = Util.FindAndGetComponent<UILabel>(this.gameObject , "MaxHP" , true);
		currentHPLabel = Util.FindAndGetComponent<UILabel>(this.gameObject , "CurrentHP" , true);

		hpGaugeCurrent = Util.FindAndGetComponent<HudGauge>(this.gameObject, "BossCurrentHPGauge", true);
		hpGaugeCurrent.Initialize();
		hpGaugeCurrent.tweenGauge.onChangeValue+= OnGaugeChangeValue;

		hpGaugeBefore = Util.FindAndGetComponent<HudGauge>(this.gameObject, "BossBeforeHPGauge", true);

		bossDead = Util.Find(this.gameObject, "BossDeadFlag", true);
	}

	//初期化
	public void Initialize(EnemyInfo enemyinfo)
	{
		hpGaugeCurrent.maxValue = enemyinfo.maxHP;
		hpGaugeCurrent.SetValue(enemyinfo.hp);

		hpGaugeBefore.maxValue = enemyinfo.maxHP;
		hpGaugeBefore.SetValue(enemyinfo.hp);

		maxHPLabel.text = string.Format("{0}", enemyinfo.maxHP);
		currentHPLabel.text = string.Format("{0}", enemyinfo.hp);
		bossDead.gameObject.SetActive(false);
	}

	//HP変更
	public void UpdateHP(EnemyInfo enemyinfo)
	{
		hpGaugeCurrent.StartAnimation(hpGaugeCurrent.nowValue, enemyinfo.hp);
	}

	private void OnGaugeChangeValue()
	{
		currentHPLabel.text = string.Format("{0}", (int)hpGaugeCurrent.nowValue);

		// The cast truncates, so a nowValue of 0.7 already counts as 0 and shows the dead flag
		// before the tween reaches exactly zero.
		if((int)hpGaugeCurrent.nowValue <= 0)
		{
			bossDead.SetActive(true);
		}
	}
}
}
