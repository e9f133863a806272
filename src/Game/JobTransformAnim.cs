/*
 * Tweens a skit object to a reference point's local X/Y position and X scale, starting both tweens
 * with the same duration (default 1 second). The job ends as soon as they start, and a missing
 * object or point throws.
 */
using UnityEngine;
namespace Game
{
	/// <summary>
	/// 座標・スケール アニメーション
	/// 
	/// 基準点オブジェクト(以下 point)から座標・スケールを取得し、指定した時間でアニメーション
	/// 
	/// transformanim　オブジェクト名orイメージ名　point　秒数
	/// 
	/// </summary>
	public class JobTransformAnim : JobSkitCommand
	{
		public JobTransformAnim() : base()
		{
		}
		public override void Start()
		{
			SkitObject skitObject = GetSkitObject(command.GetParamString(0, string.Empty));
			string pointName = command.GetParamString(1, string.Empty);
			Transform pointTransform = GetPointTransform(pointName);
            float duration = command.GetParamFloat(2, 1.0f);
			
            skitObject.MoveAnimation(pointTransform.localPosition, duration);
            skitObject.ScalingAnimation(pointTransform.localScale.x,duration);
			InvokeEndCallback();
		}
		public override void Skip()
		{
		}
	}
}
