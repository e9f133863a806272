/*
 * Mirrors Logic.status.stageScore.skullScore on the skull counter. Ready writes it with false as
 * the second argument, and each skull-catch event writes it again with true.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex
{
	/// <summary>
	/// 髑髏カウンター
	/// </summary>
	public class HudSkullCounterCtl : Ctl
	{
		HudSkullCounter skullCounter;

		public HudSkullCounterCtl ()
		{

		}

		public override void Ready()
		{
			skullCounter = Context.hud.skullCounter;
			Logic.logicEvent.onSkullCatched += OnSkullCatched;
			// アイテムのセッティング後にReadyに入るので
			// 値の変化がなくても表示は出しておく
			skullCounter.SetCounter(Logic.status.stageScore.skullScore, false);
		}
		public override void End()
		{
			Logic.logicEvent.onSkullCatched -= OnSkullCatched;
			skullCounter = null;
		}

		private void OnSkullCatched(SkullInfo info)
		{
			skullCounter.SetCounter(Logic.status.stageScore.skullScore, true);
		}
	}
}
