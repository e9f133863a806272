/*
 * Plays everyday prayer voices for one fighter: on locking onto an enemy or the boss, on defeating
 * an enemy, on catching an Uru, and a repeating run voice. Start subscribes to the fighter AI and
 * logic events and schedules the first run voice. Clear unsubscribes and stops the run timer.
 * Lock-on and Uru voices are held back by VoiceWork's per-type last play times.
 */
using UnityEngine;
using ValriNex;


/// <summary>
/// 祈り子りー(通常)
/// </summary>
public class PrayerNormalVoice {
	VoiceWork work;
	LogicWaitTimer runVoiceWaitTimer;

	public PrayerNormalVoice(VoiceWork _work) {
		work = _work;
		runVoiceWaitTimer = new LogicWaitTimer();
	}

	/// <summary>
	/// 開始
	/// </summary>
	public void Start() {
		Prirerex.Log.Assert(!isStarted);
		// Returns before isStarted is set, so Clear stays a no-op.
		if(work.prayerCount == 0)return;

		isStarted = true;

		work.fighterPlug.fighterAI.onLockOnEnemy += OnFighterAILockOnEnemy;
		Logic.logicEvent.onDamage += OnLogicDamage;
		Logic.logicEvent.onUruCatched += OnLogicUruCached;

		// ランりー
		ReserveNormalRunVoice();
	}

	/// <summary>
	/// クリア
	/// </summary>
	public void Clear() {
		if (!isStarted) return;
		work.fighterPlug.fighterAI.onLockOnEnemy -= OnFighterAILockOnEnemy;
		Logic.logicEvent.onDamage -= OnLogicDamage;
		Logic.logicEvent.onUruCatched -= OnLogicUruCached;
		isStarted = false;

		runVoiceWaitTimer.Clear();
	}

	/// <summary>
	/// 開始しているか
	/// </summary>
	/// <value><c>true</c> if is started; otherwise, <c>false</c>.</value>
	public bool isStarted { get; private set; }

	/// <summary>
	/// このファイター(this)が敵をロックオンしたことを通知する
	/// </summary>
	void OnFighterAILockOnEnemy(EnemyPlug enemy) {
		if (!isStarted) return;
		if (enemy == null) return;

		if(Logic.status.activeBossInfo == enemy.enemyInfo){
			// The boss voice needs 10 seconds since the last boss voice. Marking EncountEnemy as
			// well holds back ordinary encounter voices for their 3-second gap.
			if (work.GetPlayProgressTimeType(PrayerVoiceType.EncountBoss) > 10.0f){
				// D.ボスりー
				int i = work.SelectRandomPrayerIndex(PrayerVoiceType.EncountBoss);
				work.PlayVoice(i, PrayerVoiceType.EncountBoss, ValriNex.Hud.PrayerBalloonDialog.MessageType.Normal);
				work.MarkPlayTime(i, PrayerVoiceType.EncountEnemy);
			}

		} else {
			if (work.GetPlayProgressTimeType(PrayerVoiceType.EncountEnemy) > 3.0f){
				// E.エンカウントりー
				int i = work.SelectRandomPrayerIndex(PrayerVoiceType.EncountEnemy);
				work.PlayVoice(i, PrayerVoiceType.EncountEnemy, ValriNex.Hud.PrayerBalloonDialog.MessageType.Normal);
			}
		}
	}

	/// <summary>
	/// ロジック:ダメージを受けたときの処理
	/// </summary>
	void OnLogicDamage(Damage damage) {

		bool isbreak = false;
		// A kill counts when a bullet owned by this fighter or the fighter itself finishes the
		// enemy. This voice has no time gap.
		if (damage.reason == Damage.Reason.BulletToEnemy) {
			if (damage.bulletInfo.attackInfo.attackFigureInfo == work.fighterInfo &&  !damage.isAlive) {
				// 敵を倒しちゃった
				isbreak = true;
			}
		}
		else if (damage.reason == Damage.Reason.FighterToEnemy) {
			if (damage.fighterInfo == work.fighterInfo && !damage.isAlive) {
				// 敵を倒しちゃった
				isbreak = true;
			}
		}

		if (isbreak) {
			// C.敵かち取りー
			int i = work.SelectRandomPrayerIndex(PrayerVoiceType.BreakEnemy);
			work.PlayVoice(i, PrayerVoiceType.BreakEnemy, ValriNex.Hud.PrayerBalloonDialog.MessageType.Glad);
		}
	}
	
	/// <summary>
	/// ロジック:Uruを捕えたとき
	/// </summary>
	void OnLogicUruCached(FighterInfo fighter, UruInfo uru) {
		if (fighter != work.fighterInfo) return;
		if (work.GetPlayProgressTimeType(PrayerVoiceType.GetItem) > 3.0f) {
			// F.アイテムとったりー
			int i = work.SelectRandomPrayerIndex(PrayerVoiceType.GetItem);
			work.PlayVoice(i, PrayerVoiceType.GetItem, ValriNex.Hud.PrayerBalloonDialog.MessageType.Glad);
		}
	}

	/// <summary>
	/// 通常ランりーの再生を予約する
	/// </summary>
	void ReserveNormalRunVoice() {
		// Run voices only play in normal quests and stop once the fighter reaches the goal.
		if(Logic.status.questType != QuestType.Normal)return;
		if(work.fighterInfo.isEnterGoal)return;

		// The reservation waits a random 2 to 5 seconds. The voice plays only if the fighter is
		// alive, not at the goal, stuck under 2 seconds, and no voice from any fighter played
		// within that wait, because the last-any time is static. Otherwise it re-reserves at once.
		float range = ActionUtil.RandomRangeFloat(2.0f, 5.0f);

		runVoiceWaitTimer.Clear();
		runVoiceWaitTimer.Start(range, _n => {
			if (!work.fighterInfo.isEnterGoal &&
			    work.fighterInfo.isAlive &&
			    work.progressTimeFromLastPlayAnyVoice > range &&
			    work.moveStuckProgressTime < 2.0f) {
				int i = work.SelectRandomPrayerIndex(PrayerVoiceType.Run);
				AudioClip clip = work.GetPrayerVoice(i, PrayerVoiceType.Run);
				work.PlayVoice(i, PrayerVoiceType.Run, ValriNex.Hud.PrayerBalloonDialog.MessageType.Normal);
				
				// The next reservation waits for the clip's length, so run voices do not overlap.
				runVoiceWaitTimer.Start(clip.length, _n2 => {
					ReserveNormalRunVoice();
				});
			}
			else {
				ReserveNormalRunVoice();
			}
		});
	}
}
