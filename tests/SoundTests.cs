// Sound: the volumes and mutes saved by SoundVolumePrefs (PlayerPrefs) go to SoundUtil's
// channels at the start (Root) and from the option dialog.
using Game;
using Prirerex;
using UnityEngine;
using Xunit;

public class SoundTests : GameTest
{
	public SoundTests()
	{
		// SoundUtil makes its player once per run; the engine reset of each test destroyed the last one.
		System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static;
		// Nulling the player and clearing its made flag together lets the next SoundUtil use build
		// a new player for this test.
		typeof(SoundUtil).GetField("soundPlayer", flags).SetValue(null, null);
		typeof(SoundUtil).GetField("componentMadeFlg", flags).SetValue(null, false);
	}

	[Fact]
	public void RootStartsTheSoundPlayerWithTheSavedVolumesAndMutes()
	{
		SoundVolumePrefs.bgmVolume = 0.6f;
		SoundVolumePrefs.seVolume = 0.8f;
		SoundVolumePrefs.seMute = true;
		PlayerPrefs.Save();

		Root.Initialize(typeof(LogoTask));
		PlayerLoop.Run(1);

		Assert.Equal(0.6f, SoundUtil.bgmVolume);
		// seMute is set, so the SE channel gets 0 even though the saved seVolume is 0.8; the voice
		// volume was never set and stays at 0.25.
		Assert.Equal(0f, SoundUtil.seVolume);
		Assert.Equal(0.25f, SoundUtil.voiceVolume);
	}

	[Fact]
	public void OptionDialogSetsMutesAndRestoresTheDefaults()
	{
		OptionDialog dialog = OptionDialog.create();
		dialog.Show(new GameObject("DialogParent").AddComponent<DialogParent>());
		// With fresh prefs, BGM starts at 0.25, the same value that ButtonDefault later restores.
		Assert.Equal(0.25f, SoundUtil.bgmVolume);

		// Setting the slider's value writes both the pref and the channel in one step, as the next
		// two asserts check.
		Util.FindAndGetComponent<UISlider>(dialog.gameObject, "VolumeBgm/Slider").value = 0.5f;
		Assert.Equal(0.5f, SoundVolumePrefs.bgmVolume);
		Assert.Equal(0.5f, SoundUtil.bgmVolume);

		GameObject muteOff = Util.Find(dialog.gameObject, "VolumeBgm/ButtonMuteOff");
		// ButtonMuteOff turns the mute on: the pref becomes true, the channel drops to 0, the
		// button hides and the slider's thumb is disabled.
		muteOff.SendMessage("OnClick");
		Assert.True(SoundVolumePrefs.bgmMute);
		Assert.Equal(0f, SoundUtil.bgmVolume);
		Assert.False(muteOff.activeSelf);
		Assert.False(Util.FindAndGetComponent<UIButton>(dialog.gameObject, "VolumeBgm/Slider/Thumb").isEnabled);

		// Unmuting brings the channel back to the kept 0.5, not to the default.
		Util.Find(dialog.gameObject, "VolumeBgm/ButtonMuteOn").SendMessage("OnClick");
		Assert.Equal(0.5f, SoundUtil.bgmVolume);

		Util.Find(dialog.gameObject, "Button/ButtonDefault").SendMessage("OnClick");
		Assert.Equal(0.25f, SoundVolumePrefs.bgmVolume);
		Assert.Equal(0.25f, SoundUtil.bgmVolume);
	}

	[Theory]
	[InlineData(1.3f, 1f)]
	[InlineData(-0.5f, 0f)]
	public void SavedVolumesAreClampedToZeroToOne(float set, float saved)
	{
		SoundVolumePrefs.voiceVolume = set;
		// For example, 1.3 is stored as 1 and -0.5 as 0.
		Assert.Equal(saved, PlayerPrefs.GetFloat("VolumeVoice", 0f));
	}
}

// The prayers' voices in a quest (VoiceWork, used by PrayerNormalVoice and PrayerAlertVoice).
public class PrayerVoiceTests : GameTest
{
	public PrayerVoiceTests()
	{
		BattleTests.LoadTables();
	}

	public override void Dispose()
	{
		// Clears the static logic, action tables and loaded assets that LoadTables and the quest
		// filled, so the next test starts without them.
		ValriNex.Logic.Clear();
		ValriNex.ActionTableUtil.Clear();
		AssetResource.Clear();
		base.Dispose();
	}

	[Fact]
	public void APrayerThatSpokeInTheLastFiveSecondsIsNotPickedWhileAnotherIsIdle()
	{
		ValriNex.ActionData data = new ValriNex.ActionData();
		ValriNex.Logic.Ready(data.MakeStageInfo("STAGE1"), data.MakePartyInfo("PARTY1"), 1, 1.0f, new ValriNex.UruSkullScore(), null, null);
		ValriNex.Logic.Start();
		// A fighter with exactly two prayers makes index 1 the only idle prayer once index 0 is
		// marked.
		ValriNex.FighterInfo fighter = System.Linq.Enumerable.First(ValriNex.Logic.status.fighters.fighterInfoList, f => f.prayerInfoList.Count == 2);
		VoiceWork work = new VoiceWork(new ValriNex.FighterPlug(fighter));
		Assert.True(RunUntil(() => ValriNex.Logic.logicTime.time >= 5f, 300));

		work.MarkPlayTime(0, ValriNex.PrayerVoiceType.Run);
		// With a fixed seed the picks repeat, and all five return 1 because prayer 0 spoke under
		// five seconds ago.
		UnityEngine.Random.InitState(1);
		for (int i = 0; i < 5; i++)
		{
			Assert.Equal(1, work.SelectRandomPrayerIndex(ValriNex.PrayerVoiceType.Run));
		}
		// Run progress is 0 right after marking, but prayer 0's EncountEnemy time still counts
		// from the logic's start, so it is at least 5.
		Assert.Equal(0f, work.GetPlayProgressTimeType(ValriNex.PrayerVoiceType.Run));
		Assert.True(work.GetPlayProgressTime(0, ValriNex.PrayerVoiceType.EncountEnemy) >= 5f);
	}
}
