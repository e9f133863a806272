/*
 * Plays a named sound effect through SoundUtil unless the skit is skipping. The job then ends
 * immediately without waiting for playback to finish.
 */
using UnityEngine;
namespace Game
{
	/// <summary>
	/// サウンドログ(SE再生)
	/// </summary>
	public class JobPlaySE : JobSkitCommand
	{
		public JobPlaySE() : base()
		{
		}
		public override void Start()
		{
			if(skipFlg)
			{
				InvokeEndCallback();
				return;
			}
			string name = command.GetParamString(0, string.Empty);
			AudioClip clip = skitRoot.soundMaker.GetSE(name);
			Prirerex.SoundUtil.PlaySE(clip,0);
			InvokeEndCallback();
		}
		public override void Skip()
		{
		}
	}
}
