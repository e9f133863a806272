/*
 * Fades a named skit object toward a target alpha over a number of seconds (default 1). The job
 * ends as soon as the fade starts, without waiting for it to finish.
 */
using UnityEngine;
namespace Game
{
	/// <summary>
	/// アルファアニメーション
	/// 
	/// alphanim　オブジェクト名orイメージ名　アルファ値(変化先)　秒数
	/// 
	/// </summary>
	public class JobAlphaAnim : JobSkitCommand
	{
		public JobAlphaAnim() : base()
		{
		}
		public override void Start()
		{
			SkitObject skitObject = GetSkitObject(command.GetParamString(0, string.Empty));
			float alphaTo = command.GetParamFloat(1, 0.0f);
			float duration = command.GetParamFloat(2, 1.0f);
			skitObject.AlphaAnimation(alphaTo, duration);
			InvokeEndCallback();
		}
		public override void Skip()
		{
		}
	}
}
