/*
 * Plays a voice line and keeps the job running until it finishes. The serial returned by PlayVoice
 * is polled once per frame by a coroutine, which ends the job when that voice is no longer
 * playing. An unknown prayer or skip mode ends the job at once.
 */
using UnityEngine;
using System.Collections;
using Prirerex;
namespace Game
{
	/// <summary>
	/// ボイス再生の終わりを待つ
	/// cvname:もんだい
	/// voiceid:voice_prayer.bin 祈り人idの横に表示されている番号
	/// </summary>
	public class JobPlayVoiceWait : JobSkitCommand
	{
		private FrameCoroutine frameCoroutine;
		/// <summary>
		/// -1 means no voice is being tracked; Skip resets the serial to -1 after stopping the
		/// voice.
		/// </summary>
		private int voiceSerial;
		public JobPlayVoiceWait() : base()
		{
			frameCoroutine = new FrameCoroutine();
			voiceSerial = -1;
		}
	
		public override void Start()
		{
			if(skipFlg)
			{
				InvokeEndCallback();
				return;
			}
			string cvName = command.GetParamString(0, string.Empty);
			int voiceId = command.GetParamInt(1, 0);
			if(skitRoot.loadPrayer.ContainsKey(cvName))
			{
				PRPrayerInfo cv = skitRoot.loadPrayer[cvName];
				AudioClip clip = skitRoot.assetHolder.GetAudioClip(cv.GetVoiceAssetPathFromVoiceID(voiceId));
				voiceSerial = SoundUtil.PlayVoice(clip,0);
				frameCoroutine.Start(WaitCoroutine());
			}
			else
			{
				Log.Warning("name:{0} の祈り人はロードされていません", cvName);
				InvokeEndCallback();
			}
		}
		public override void Skip()
		{
			// Stops polling and the voice but does not call InvokeEndCallback itself.
			frameCoroutine.Clear();
			Prirerex.SoundUtil.Stop(voiceSerial);
			voiceSerial = -1;
		}
		public System.Collections.IEnumerator WaitCoroutine()
		{
			while(Prirerex.SoundUtil.IsPlaying(voiceSerial))
			{
				// Waits one frame between checks.
				yield return 0;
			}
			InvokeEndCallback();
		}
	}
}
