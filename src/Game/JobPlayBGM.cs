/*
 * Switches to the named BGM through SoundUtil.NextBGM. When the skit is being skipped, the job
 * ends without changing the music.
 */
using UnityEngine;
using Prirerex;

namespace Game
{
	/// <summary>
	/// サウンドログ(BGM再生)
	///
	///　playbgm サウンド名
	/// </summary>
	public class JobPlayBGM : JobSkitCommand
	{
		public JobPlayBGM() : base()
		{
			
		}
		public override void Start()
		{
			if(skipFlg) {
				InvokeEndCallback();
				return;
			}
		
			string name = command.GetParamString(0, string.Empty);
							
			AudioClip clip = skitRoot.soundMaker.GetBGM(name);
			SoundUtil.NextBGM(clip, true, -1.0f);

			InvokeEndCallback();
		}
		public override void Skip()
		{
		}
	}
}
