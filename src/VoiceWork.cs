/*
 * Helps the voice players for one fighter: it looks up the fighter's prayers, picks one at random,
 * plays its clip with a balloon and a text bubble, and records when each voice played. Play times
 * are kept per prayer-and-type key and per type in each instance. The time of the last voice of
 * any kind is a static field shared by every instance, and all times come from the logic clock.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ValriNex;
using ValriNex.Hud;

/// <summary>
/// 祈り子りーのヘルパー
/// </summary>
public class VoiceWork	{

	/// <summary>
	/// Each key is prayerindex·10 + type value, so prayer 2 with type 3 gives key 23. Keys stay
	/// distinct only while type values are under 10.
	/// </summary>
	Dictionary<int, float> lastPlayTimeMap;
	Dictionary<PrayerVoiceType, float> lastPlayTimeMapType;

	public VoiceWork(FighterPlug fighter) {
		lastPlayTimeMap = new Dictionary<int,float>();
		lastPlayTimeMapType = new Dictionary<PrayerVoiceType, float>();
		// Every new instance resets the shared last-any-voice time, so run-voice waits count from
		// construction.
		lastAnyVoicePlayTime = Logic.logicTime.time;
		fighterPlug = fighter;
	}

	static float lastAnyVoicePlayTime = 0;

	public FighterPlug fighterPlug { get; private set; }

	public FighterInfo fighterInfo {
		get {
			return fighterPlug.fighterInfo;
		}
	}

	public FighterPlace place {
		get {
			return fighterInfo.place;
		}
	}

	public List<PrayerInfo> prayerInfoList {
		get {
			return fighterInfo.prayerInfoList;
		}
	}

	public PartyFighterSlot fighterSlot {
		get {
			// Uses the fighter's place as the HUD party slot index.
			return Context.hud.party.fighterSlots[(int)fighterInfo.place];
		}
	}

	/// <summary>
	/// 祈り子の総数
	/// </summary>
	public int prayerCount {
		get{
			return prayerInfoList.Count;
		}
	}

	/// <summary>
	/// 立ち往生している時間を返す
	/// </summary>
	public float moveStuckProgressTime {
		get {
			return fighterPlug.fighterAI.fighterAIWork.moveStuckProgressTime;
		}
	}

	/// <summary>
	/// 祈り子を取得する
	/// </summary>
	public PartyPrayer AtPartyPrayer(int n) {
		return fighterSlot.partyPrayers[n];
	}

	/// <summary>
	/// 祈り子の声を取得する
	/// </summary>
	public AudioClip GetPrayerVoice(int prayerindex, PrayerVoiceType type) {
		CharacterDataMaker maker = Service.serviceAsset.characterDataMaker;
		return maker.GetPrayerVoice(prayerInfoList[prayerindex].prayerResourceInfo, type);
	}
	
	/// <summary>
	/// 祈り子のインデックスをランダムに選択する
	/// </summary>
	public int SelectRandomPrayerIndex(PrayerVoiceType type) {
		Prirerex.Log.Assert(prayerInfoList.Count > 0);
		int prayerIndex = 0;
		// Makes up to five times the prayer count of random picks and returns the first prayer
		// whose voice of this type played at least 5 seconds ago. If none qualifies it returns the
		// last pick.
		for( int n = prayerInfoList.Count * 5, i = 0; i < n;i++ ){
			prayerIndex = ActionUtil.RandomRangeInt(0, prayerInfoList.Count - 1);
			if (GetPlayProgressTime(prayerIndex, type) >= 5.0f) {
				return prayerIndex;
			}
		}
		return prayerIndex;
	}

	/// <summary>
	/// 祈り子を話させる
	/// </summary>
	/// <param name="prayerindex">Prayerindex.</param>
	/// <param name="type">Type.</param>
	/// <param name="btype">Btype.</param>
	public void PlayVoice(int prayerindex, PrayerVoiceType type, PrayerBalloonDialog.MessageType btype) {
		// Plays the clip, records the play times, then shows the party balloon and the text bubble
		// above the fighter.
		AudioClip clip = GetPrayerVoice(prayerindex, type);
		Prirerex.SoundUtil.PlayVoice(clip, 0);
		MarkPlayTime(prayerindex, type);

		AtPartyPrayer(prayerindex).ShowBaloon(btype);
		ShowPrayerVoiceText(prayerindex, type, ToVoiceTextBalloonType(btype));
	}

	/// <summary>
	/// 祈り子の状態を話したことをマークする
	/// </summary>
	public void MarkPlayTime(int prayerindex, PrayerVoiceType type) {
		float time = Logic.logicTime.time;

		int key = prayerindex * 10 + ((int)type);
		lastPlayTimeMap[key] = time;
		lastPlayTimeMapType[type] = time;
		lastAnyVoicePlayTime = Logic.logicTime.time;
	}

	/// <summary>
	/// 最後に任意の祈りー様を再生してからの経過時間を取得する
	/// </summary>
	public float progressTimeFromLastPlayAnyVoice { get { return Logic.logicTime.time - lastAnyVoicePlayTime; } }

	/// <summary>
	/// 再生してからの時間を取得する
	/// </summary>
	public float GetPlayProgressTime(int prayerindex, PrayerVoiceType type) {
		float time;
		int key = prayerindex * 10 + ((int)type);
		// A voice that never played counts from time 0, so its elapsed time equals the current
		// logic time.
		if (!lastPlayTimeMap.TryGetValue(key, out time)) {
			time = 0.0f;
		}

		return Logic.logicTime.time - time;
	}

	public float GetPlayProgressTimeType(PrayerVoiceType type) {
		float time;
		if (!lastPlayTimeMapType.TryGetValue(type, out time)) {
			time = 0.0f;
		}

		return Logic.logicTime.time - time;
	}

	/// <summary>
	/// 祈り子の状態をテキストで表現する
	/// </summary>
	/// <param name="prayerindex">Prayerindex.</param>
	/// <param name="type">Type.</param>
	void ShowPrayerVoiceText(int prayerindex, PrayerVoiceType type, VoiceTextBalloon.BalloonType btype) {
		PrayerInfo info = prayerInfoList[prayerindex];
		
		Transform location = fighterPlug.fighterFigure.featureReceivers.receiverTop.transform;

		Context.
		segment.
		voiceTextBalloonParent.
		AddPrayerVoiceText(Service.serviceAsset.characterDataMaker, info, type, btype, location);
	}

	VoiceTextBalloon.BalloonType ToVoiceTextBalloonType(PrayerBalloonDialog.MessageType t) {
		switch (t) {
			case PrayerBalloonDialog.MessageType.Normal: return VoiceTextBalloon.BalloonType.Normal;
			case PrayerBalloonDialog.MessageType.Glad: return VoiceTextBalloon.BalloonType.Glad;
			case PrayerBalloonDialog.MessageType.Alert: return VoiceTextBalloon.BalloonType.Alert;
		}
		// An unknown type logs an error and falls back to Normal.
		Prirerex.Log.Error("不明なタイプ t:{0}", t);
		return VoiceTextBalloon.BalloonType.Normal;
	}
}
