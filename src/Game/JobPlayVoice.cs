/*
 * Plays one voice line. The first parameter names a prayer in loadPrayer, and the second is a
 * voice ID that the prayer info maps to an asset path. The job ends immediately in every case:
 * played, name not loaded (a warning is logged), or skipping.
 */
using UnityEngine;
using Prirerex;
namespace Game
{
	/// <summary>
	/// ボイス再生
	/// cvname:もんだい
	/// voiceid:voice_prayer.bin 祈り人idの横に表示されている番号
	/// </summary>
	public class JobPlayVoice : JobSkitCommand
	{
		public JobPlayVoice() : base()
		{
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
				AudioClip clip =  skitRoot.assetHolder.GetAudioClip(cv.GetVoiceAssetPathFromVoiceID(voiceId));
				SoundUtil.PlayVoice(clip,0);
			}
			else
			{
				Log.Warning("name:{0} の祈り人はロードされていません", cvName);
			}
			InvokeEndCallback();
		}
		public override void Skip()
		{
		}
	}
}
