/*
 * Sets a skit object's alpha instantly, cancelling any running alpha tween. When the value
 * parameter is absent, the current alpha is kept, and an unknown object name throws.
 */
using UnityEngine;
namespace Game
{
    /// <summary>
	/// アルファ設定
	/// 
	/// setposition　オブジェクト名orイメージ名　アルファ値
	/// 
	/// </summary>
    public class JobSetAlpha : JobSkitCommand
    {
        public JobSetAlpha() : base()
        {
        }
        public override void Start()
        {
            SkitObject skitObject = GetSkitObject(command.GetParamString(0, string.Empty), true);
            float alpha = command.GetParamFloat(1, skitObject.GetAlpha());
            skitObject.SetAlpha(alpha);
            InvokeEndCallback();
        }
        public override void Skip()
        {
        }
    }
}
