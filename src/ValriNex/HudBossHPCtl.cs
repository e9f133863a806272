/*
 * Shows the boss HP gauge only in boss quests. It is set up from Logic.status.startBossInfo and
 * updated on each damage event that hits the active boss. For other quest types the gauge is
 * hidden and nothing is subscribed.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex
{
	public class HudBossHPCtl : Ctl
	{
		public HudBossHPCtl()
		{
		}

		public override void Ready()
		{
			if(!IsBossQuest()){
				Context.hud.bossHP.gameObject.SetActive(false);
				return;
			}

			Context.hud.bossHP.gameObject.SetActive(true);
			Context.hud.bossHP.Initialize(Logic.status.startBossInfo);

			Logic.logicEvent.onDamage += OnDamage;
		}
		public override void End()
		{
			if(!IsBossQuest()) return;

			Logic.logicEvent.onDamage -= OnDamage;
		}

		private void OnDamage(Damage damage)
		{
			// Casting to object makes this a reference comparison, so only damage to the exact
			// active boss instance updates the gauge.
			if(!damage.isEnemyDamage || (object)damage.enemyInfo != (object)Logic.status.activeBossInfo) return;

			Context.hud.bossHP.UpdateHP(damage.enemyInfo);
		}

		/// <summary>
		/// ボスクエストかどうか判定
		/// </summary>
		/// <returns><c>true</c> if is boss quest; otherwise, <c>false</c>.</returns>
		private bool IsBossQuest()
		{
			return (Logic.status.questType == QuestType.Boss);
		}
	}
}
