/*
 * Passes both a source and a target background name to the background's ChangeBG2, with a fade
 * time that defaults to 0.5 seconds. The job ends immediately instead of waiting for the fade.
 */
using UnityEngine;
namespace Game
{
	/// <summary>
	/// 背景を変更
	/// 
	/// 背景を変更する
	///
	/// changebg　変更元の背景名 変更先の背景名 変更秒数 
	/// 
	/// </summary>
	public class JobChangeBG2 : JobSkitCommand
	{
		public JobChangeBG2() : base()
		{	
		}
		public override void Start()
		{
			string backgroundNameFrom = command.GetParamString(0, string.Empty);
			string backgroundNameTo = command.GetParamString(1, string.Empty);
			float fadeTime = command.GetParamFloat(2, 0.5f);
			
            skitRoot.skitBG.ChangeBG2(backgroundNameFrom,backgroundNameTo,fadeTime);
			InvokeEndCallback();
		}
		public override void Skip()
		{
		}
	}
}
