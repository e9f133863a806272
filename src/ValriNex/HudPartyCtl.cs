/*
 * Drives the party panel, which is hidden in Ready and shown in Start. It is refreshed on fighter
 * damage, HP-up skill, revival and death-end events. Every 0.5 timer units, each fighter's slot is
 * told whether the fighter's body is inside the main camera's view volume. End clears the panel,
 * unsubscribes, stops the timer and drops the cached references.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex
{
	/// <summary>
	/// パーティーUIコントロール
	/// </summary>
	public class HudPartyCtl : Ctl
	{
		LogicRepeatTimer repeatTimer;
		HudParty hudParty;
		FieldFighters fighters;

		public HudPartyCtl()
		{
			repeatTimer = new LogicRepeatTimer();
		}

		public override void Ready()
		{
			fighters = Logic.status.fighters;
			hudParty = Context.hud.party;
			hudParty.Hide(); // 戦士配置をやるので表示先に消しておく

			Logic.logicEvent.onDamage += OnDamage;
			Logic.logicEvent.onSkillHPUp += OnSkillHPUp;
			Logic.logicEvent.onFighterDeadEnd += OnFighterDeadEnd;
			Logic.logicEvent.onSkillFighterRevival += OnSkillFighterRevival;
		}
		public override void Start()
		{
			hudParty.Show(Service.serviceAsset.characterDataMaker, Logic.status.fighters.fighterInfoList);
			// Slot 0 starts selected.
			hudParty.selectSlot = 0;

			repeatTimer.Start(0.5f, OnViewVolumeUpdate);
		}
		public override void End()
		{
			hudParty.Clear();
			Logic.logicEvent.onDamage -= OnDamage;
			Logic.logicEvent.onSkillHPUp -= OnSkillHPUp;
			Logic.logicEvent.onFighterDeadEnd -= OnFighterDeadEnd;
			Logic.logicEvent.onSkillFighterRevival -= OnSkillFighterRevival;
			repeatTimer.Clear();
			fighters = null;
			hudParty = null;
		}

		private void OnDamage(Damage damage)
		{
			if(damage.isFighterDamage){
				UpdateUI();
			}
		}
		private void OnSkillHPUp(FighterInfo fighter)
		{
			UpdateUI();
		}
		private void OnSkillFighterRevival(FighterInfo fighter, SkillInfo skill)
		{
			UpdateUI();
		}
		private void OnFighterDeadEnd(FighterInfo fighter)
		{
			UpdateUI();
		}

		private void UpdateUI()
		{
			// Refreshes at most three slots, also limited by the length of the slot array. Index i
			// is read as FighterPlace i, and empty places are skipped. Example: with two slots,
			// only places 0 and 1 are checked.
			for(int i = 0 ; i < 3 && i < hudParty.fighterSlots.Length ; i++){
				var fighter = fighters.GetFromPosition((FighterPlace)i);
				if(fighter != null){
					hudParty.fighterSlots[i].UpdateUI(fighter);
				}
			}
		}

		/// <summary>
		/// 画面内に入っているか定期判定を行い表示を出す
		/// </summary>
		/// <param name="n">N.</param>
		private void OnViewVolumeUpdate(int n)
		{
			var plugSet = PlugCtl.Get().fighterPlugSet;
			foreach(var plug in plugSet){
				// Each plug's slot is found by casting its fighter place to an index, so place
				// values must match slot indices.
				hudParty.fighterSlots[(int)plug.fighterInfo.place].partyFighter.SetInViewVolume(
					Context.segment.mainCamera.InViewVolume(plug.fighterFigure.bodyPosition,0f,0f));
			}
		}
	}
}
