/*
 * Plays a one-shot effect named SKIT_EFFECT_ followed by the uppercased parameter; for example,
 * "flash" becomes SKIT_EFFECT_FLASH. If no effect is made, the job just ends.
 */
using UnityEngine;
namespace Game
{
	/// <summary>
	/// 再生する
	/// 
	/// effect エフェクト名
	///
	/// </summary>
	public class JobPlayEffect : JobSkitCommand
	{
		public JobPlayEffect() : base()
		{		
		}
		public override void Start()
		{
			string name = command.GetParamString(0, string.Empty);
			
			string effectName = "SKIT_EFFECT_" + name.ToUpper();
			ValriNex.EtcEffect et = skitRoot.effectMaker.MakeEtcEffect(effectName, false);
			if(et != null)
			{
			et.PlayAndDestroy(null);
			}
				
			InvokeEndCallback();
		}
		
		public override void Skip()
		{
		}
	}
}
