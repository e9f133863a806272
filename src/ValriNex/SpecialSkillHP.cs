/*
 * Heals a fighter on a fixed interval once the remaining-time countdown starts. Ready subscribes
 * to the countdown event, the event starts a repeating timer of cureSeconds, and End unsubscribes
 * and stops the timer.
 */
using Prirerex;
using System;

namespace ValriNex
{
	/// <summary> HP回復スキル </summary>
	public class SpecialSkillHP : ISpecialSkill
	{
		private FighterInfo fighterInfo;
		private SkillInfo skillInfo;
		private LogicRepeatTimer repeatTimer;

		/// <summary>
		/// 初期化
		/// </summary>
		public SpecialSkillHP()
		{
			repeatTimer = new LogicRepeatTimer();
		}

		#region interface

		/// <summary>
		/// 準備
		/// </summary>
		public void Ready(FighterInfo fighter, SkillInfo skill)
		{
			Log.Assert(skill.enableCureHP);

			fighterInfo = fighter;
			skillInfo = skill;

			Logic.logicEvent.onStartRemainTimeCountDown += OnStartRemainTimeCountDown;
		}

		/// <summary>
		/// 開始
		/// </summary>
		public void Start()
		{

		}

		/// <summary>
		/// 終了
		/// </summary>
		public void End()
		{
			Logic.logicEvent.onStartRemainTimeCountDown -= OnStartRemainTimeCountDown;
			repeatTimer.Clear();

			fighterInfo = null;
			skillInfo = null;
		}

		#endregion

		#region local

		/// <summary>
		/// 残り時間のカウントダウンが開始した
		/// </summary>
		private void OnStartRemainTimeCountDown()
		{
			repeatTimer.Start(skillInfo.cureSeconds, (int _n) => { OnHPUp(); });
		}

		private void OnHPUp()
		{
			// Each tick skips healing outside game state, for a dead or full fighter, or when the
			// skill is inactive.
			if (!Logic.status.gameStatusIsGame)
				return;

			if (!fighterInfo.isAlive)
				return;

			if (fighterInfo.hp >= fighterInfo.maxHP)
				return;

			if (!skillInfo.isActive)
				return;

			// HP is capped at the maximum, e.g. 90 + 20 with a max of 100 gives 100.
			int newHP = Math.Min(fighterInfo.hp + skillInfo.effectiveCureHP, fighterInfo.maxHP);
			fighterInfo.hp = newHP;

			Logic.logicEvent.InvokeSkillHPUp(fighterInfo);
		}

		#endregion
	}
}
