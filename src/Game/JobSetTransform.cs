/*
 * Copies a reference point's X scale and its local X/Y position onto a skit object in one step,
 * cancelling any scale or position tween. Both the object and the point must exist, or a
 * JobSkitException is thrown.
 */
using UnityEngine;
namespace Game
{
    /// <summary>
	/// 座標・スケール設定
	/// 基準点オブジェクト(以下 transform)から座標・スケールを取得し適用
	/// 
	/// setposition　オブジェクト名orイメージ名　transform
	/// 
	/// </summary>
    public class JobSetTransform : JobSkitCommand
    {
        public JobSetTransform() : base()
        {
        }
        public override void Start()
        {
            SkitObject skitObject = GetSkitObject(command.GetParamString(0, string.Empty),true);
            string pointName = command.GetParamString(1, string.Empty);
            Transform pointTransform = GetPointTransform(pointName);
			
            skitObject.SetScale(pointTransform.localScale.x);
            skitObject.SetPosition(pointTransform.localPosition);
            InvokeEndCallback();
        }
        public override void Skip()
        {
        }
    }
}
