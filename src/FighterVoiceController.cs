/*
 * Plays prayer voices for one fighter through two players that share one VoiceWork helper built in
 * the constructor. Start runs the alert voices at once, and the normal voices only while the
 * camera follows this fighter. Camera target changes then switch the normal voices on or off, and
 * a result event stops them. Clear unsubscribes and stops both players.
 */
using UnityEngine;
using ValriNex;


/// <summary>
/// レース版の祈り子りー全管理する
/// </summary>
public class FighterVoiceController {
	FighterPlug fighter;
	PrayerNormalVoice normalVoice;
	PrayerAlertVoice alertVoice;
	VoiceWork voiceWork;

	/// <summary>
	/// カメラコントロール
	/// </summary>
	CameraCtl cameraCtl;

	public FighterVoiceController(FighterPlug fighterplug) {
		fighter = fighterplug;
		voiceWork = new VoiceWork(fighterplug);
		normalVoice = new PrayerNormalVoice(voiceWork);
		alertVoice = new PrayerAlertVoice(voiceWork);
	}

	/// <summary>
	/// 開始
	/// </summary>
	public void Start() {
		Prirerex.Log.Assert(!isStarted, "すでに開始されている");
		isStarted = true;

		alertVoice.Start();

		cameraCtl = Service.GetCtl<CameraCtl>();
		cameraCtl.onChangeTargetFighterPlug += OnChangeTargetFighterPlug;

		Logic.logicEvent.onResult += OnResult;

		// Covers a camera that already targets this fighter, since no change event fires for it.
		if (cameraCtl.targetFighterPlug == fighter) {
			normalVoice.Start();
		}
	}

	/// <summary>
	/// クリア
	/// </summary>
	public void Clear() {
		// Clear before Start, or a second Clear, does nothing.
		if (!isStarted) return;
		isStarted = false;

		cameraCtl.onChangeTargetFighterPlug -= OnChangeTargetFighterPlug;
		Logic.logicEvent.onResult -= OnResult;

		alertVoice.Clear();
		normalVoice.Clear();
		cameraCtl = null;
	}

	/// <summary>
	/// 開始しているか
	/// </summary>
	/// <value><c>true</c> if is started; otherwise, <c>false</c>.</value>
	public bool isStarted { get; private set; }

	/// <summary>
	/// 追跡対象の変更
	/// </summary>
	/// <param name="plug">Plug.</param>
	void OnChangeTargetFighterPlug(FighterPlug plug) {
		if (plug == fighter) {
			normalVoice.Start();
		}
		else {
			normalVoice.Clear();
		}
	}
	
	void OnResult() {
		normalVoice.Clear();
	}
}
