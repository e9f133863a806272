/*
 * Tweens a skit object's uniform scale. Parameter 1 is first looked up as a reference point
 * without throwing; if no point matches, the same parameter is read as a number, defaulting to the
 * current scale. Parameter 2 is the duration (default 1 second).
 */
using UnityEngine;
namespace Game
{
    /// <summary>
	/// スケール アニメーション
	/// 
	/// 固定値指定
	/// 指定した値に指定した秒数でアニメーション
	/// 
	/// scaleanim　オブジェクト名orイメージ名　スケール　秒数
	/// 
	/// point指定
	/// 基準点オブジェクト(以下 point)からスケールを取得し、指定した秒数でアニメーション
	/// 
	/// scaleanim　オブジェクト名orイメージ名　point　秒数
	/// 
	/// </summary>
    public class JobScaleAnim : JobSkitCommand
    {
        public JobScaleAnim() : base()
        {
        }
        public override void Start()
        {
            SkitObject skitObject = GetSkitObject(command.GetParamString(0, string.Empty));
			float scale;
            string pointName = command.GetParamString(1, string.Empty);
            Transform pointTransform = GetPointTransform(pointName, false);
			if(pointTransform == null)
			{
                scale = command.GetParamFloat(1, skitObject.GetScale());
			}
			else
			{
				// Only the point's X scale is read; ScalingAnimation applies it to all three axes.
				scale = pointTransform.localScale.x;
			}
            float duration = command.GetParamFloat(2, 1.0f);
            skitObject.ScalingAnimation(scale, duration);
            InvokeEndCallback();
        }
        public override void Skip()
        {
        }
    }
}
