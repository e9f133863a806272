/*
 * Switches the background to a named one with a fade time that defaults to 0.5 seconds. The job
 * ends at once rather than after the fade.
 */
using UnityEngine;
namespace Game
{
	/// <summary>
	/// 背景を変更
	/// 
	/// 背景を変更する
	///
	/// changebg　変更先の背景名 変更秒数 
	/// 
	/// </summary>
	public class JobChangeBG : JobSkitCommand
	{
		public JobChangeBG() : base()
		{	
		}
		public override void Start()
		{
			string backgroundName = command.GetParamString(0, string.Empty);
			float fadeTime = command.GetParamFloat(1, 0.5f);
			skitRoot.skitBG.ChangeBG(backgroundName,fadeTime);
			InvokeEndCallback();
		}
		public override void Skip()
		{
		}
	}
}
