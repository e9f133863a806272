/*
 * Plays alert voices for one fighter through the shared VoiceWork. Start does nothing when the
 * fighter has no prayers. Otherwise it listens for damage and, through a one-second repeat timer,
 * checks whether the fighter is stuck. Clear removes the handler and stops both timers.
 */
using UnityEngine;
using ValriNex;
using ValriNex.Hud;

/// <summary>
/// 祈り子りー:Alert系
/// </summary>
public class PrayerAlertVoice {
	VoiceWork work;
	LogicRepeatTimer repeatTimer;
	LogicWaitTimer waitTimer;
	float lastStuckVoicePlayTime;

	public PrayerAlertVoice(VoiceWork _work) {
		repeatTimer = new LogicRepeatTimer();
		waitTimer = new LogicWaitTimer();
		work = _work;
	}

	/// <summary>
	/// 開始
	/// </summary>
	public void Start() {
		Prirerex.Log.Assert(!isStarted, "すでに開始されている");
		// Returns before isStarted is set, so a later Clear does nothing and Start may run again.
		if (work.prayerCount <= 0) return;
		isStarted = true;

		lastStuckVoicePlayTime = 0.0f;

		Logic.logicEvent.onDamage += OnLogicDamage;
		repeatTimer.Start(1.0f, OnRepeat);
	}

	/// <summary>
	/// クリア
	/// </summary>
	public void Clear() {
		if (!isStarted) return;
		Logic.logicEvent.onDamage -= OnLogicDamage;
		isStarted = false;
		waitTimer.Clear();
		repeatTimer.Clear();
	}

	/// <summary>
	/// 開始しているか
	/// </summary>
	/// <value><c>true</c> if is started; otherwise, <c>false</c>.</value>
	public bool isStarted { get; private set; }

	/// <summary>
	/// 繰り返しの時の処理
	/// </summary>
	void OnRepeat(int _n) {
		if (!work.fighterInfo.isAlive) return;

		// 座礁りー
		float t = Logic.logicTime.time - lastStuckVoicePlayTime;
		// Needs more than 7 seconds stuck and more than 5 seconds since the last stuck voice.
		// lastStuckVoicePlayTime starts at 0, so the first stuck voice only needs logic time above
		// 5.
		if (work.moveStuckProgressTime > 7.0f
		    && t > 5.0f
		    && !work.fighterInfo.isEnterGoal) {
			lastStuckVoicePlayTime = Logic.logicTime.time;
			int i = work.SelectRandomPrayerIndex(PrayerVoiceType.Stop);
			work.PlayVoice(i, PrayerVoiceType.Stop, PrayerBalloonDialog.MessageType.Alert);
		}
	}

	/// <summary>
	/// ロジック時にダメージを受けた時
	/// </summary>
	void OnLogicDamage(Damage damage) {
		bool hardDamage = false;
		bool hpZero = false;
		if (damage.isFighterDamage && damage.fighterInfo == work.fighterInfo) {
			// Counts as hard damage when this hit brought the fighter into short HP: the fighter
			// is short now, but would not be with the hit's amount added back. A fatal hit counts
			// as HP zero instead.
			if (work.fighterInfo.nowShortHP && !work.fighterInfo.IsShortHP(work.fighterInfo.hp + damage.virtualHitHP) && damage.isAlive) {
				hardDamage = true;
			}

			if (!damage.isAlive) {
				hardDamage = false;
				hpZero = true;
			}
		}

		if (hardDamage) {
			Service.GetCtl<PrayerCutinCtl>().ShowHPShort(Logic.status.shiftPrayer);
		}

		if (hpZero) {
			// B.死亡全滅りー
			waitTimer.Start(1, _n => {
				int i = work.SelectRandomPrayerIndex(PrayerVoiceType.HPZero);
				work.PlayVoice(i, PrayerVoiceType.HPZero, ValriNex.Hud.PrayerBalloonDialog.MessageType.Alert);
			});
		}
	}
}
