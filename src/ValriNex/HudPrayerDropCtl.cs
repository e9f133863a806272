/*
 * Keeps the prayer-drop HUD in step with the stage score. It is cleared on Ready and End. Each
 * prayer-drop event replaces its contents with the whole current dropPrayerInfoList instead of
 * adding just the new drop.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex
{
	/// <summary>
	/// 祈りドロップUIコントロール
	/// </summary>
	public class HudPrayerDropCtl : Ctl
	{
		HudPrayerDrop prayerDrop;

		public HudPrayerDropCtl()
		{
		}

		public override void Ready()
		{
			prayerDrop = Context.hud.prayerDrop;
			prayerDrop.Clear();
			Logic.logicEvent.onPrayerDrop += OnPrayerDrop;
		}

		public override void End()
		{
			Logic.logicEvent.onPrayerDrop -= OnPrayerDrop;
			prayerDrop.Clear();
			prayerDrop = null;
		}

		private void OnPrayerDrop(EnemyInfo enemy, PrayerInfo prayer)
		{
			prayerDrop.SetPrayerInfo(Logic.status.stageScore.dropPrayerInfoList.ToArray());
		}
	}
}
