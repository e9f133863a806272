/*
 * Plays the voice clip chosen in the voice menu for one prayer ID. Start records the ID and
 * subscribes to the menu, End unsubscribes, and each selection in between plays that prayer's clip
 * of the selected voice type.
 */
using ValriNex;
using Prirerex;
using UnityEngine;

namespace Test.PV
{
	public class VoiceControl
	{
		private PrayerViewer viewer;

		private string prayerID;

		public bool isStarted
		{
			get;
			private set;
		}

		public VoiceControl()
		{
			this.viewer = PrayerViewer.Get();
		}

		public void Start(string prayerid)
		{
			// Calling Start twice without End fails this assertion.
			Log.Assert(!this.isStarted, "既に開始済み");
			this.isStarted = true;
			this.prayerID = prayerid;
			this.viewer.selectVoiceMenu.onSelect += this.OnSelectVoice;
		}

		public void End()
		{
			if (!this.isStarted)
			{
				return;
			}
			this.isStarted = false;
			this.viewer.selectVoiceMenu.onSelect -= this.OnSelectVoice;
		}

		private void OnSelectVoice()
		{
			PrayerVoiceType selectPrayerVoiceType = this.viewer.selectVoiceMenu.selectPrayerVoiceType;
			PrayerInfo info = this.viewer.gameData.MakePrayerInfo(this.prayerID, -1);
			AudioClip v = this.viewer.dataMaker.GetPrayerVoice(info.prayerResourceInfo, selectPrayerVoiceType);
			SoundUtil.PlayVoice(v, 0f);
		}
	}
}
