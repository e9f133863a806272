/*
 * Sets a skit object's uniform scale instantly. Parameter 1 is looked up as a reference point
 * without throwing; if found, its X scale is used, otherwise parameter 1 is read as a number that
 * defaults to the current scale. Setting the scale cancels any running scale tween.
 */
using UnityEngine;
namespace Game
{
    /// <summary>
	/// スケール設定
	/// 
	/// 固定値指定
	/// 指定した値を適用
	/// 
	/// setposition　オブジェクト名orイメージ名　スケール
	/// 
	/// point指定
	/// 基準点オブジェクト(以下 point)からスケールを取得し適用
	/// 
	/// setposition　オブジェクト名orイメージ名　point
	/// 
	/// 
	/// </summary>
    public class JobSetScale : JobSkitCommand
    {
        public JobSetScale() : base()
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
				scale = pointTransform.localScale.x;
			}
            skitObject.SetScale(scale);
            InvokeEndCallback();
        }
        public override void Skip()
        {
        }
    }
}
