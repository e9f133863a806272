/*
 * Stops every playing voice through SoundUtil and ends the job immediately. No parameters are
 * read.
 */
using UnityEngine;
namespace Game
{
	/// <summary>
	/// ボイスを停止する
	/// </summary>
	public class JobStopVoice : JobSkitCommand
	{
		public JobStopVoice() : base()
		{
		}
		public override void Start()
		{
			Prirerex.SoundUtil.StopVoiceAll();
			InvokeEndCallback();
		}
		public override void Skip()
		{
		}
	}
}
