/*
 * Tweens a skit object's position over a number of seconds, taking the target from explicit X/Y
 * values or from a named reference point. The form is chosen only by parameter count: exactly four
 * means name, X, Y, seconds, and any other count reads parameter 1 as a point name and parameter 2
 * as seconds.
 */
using UnityEngine;
namespace Game
{
	/// <summary>
	/// ポジションアニメーション
	/// 
	/// 固定値指定
	/// 指定した値に指定した秒数でアニメーション
	/// 
	/// positionanim　オブジェクト名orイメージ名　座標Ｘ　座標Ｙ　秒数
	/// 
	/// point指定
	/// 基準点オブジェクト(以下 point)から座標を取得し、指定した秒数でアニメーション
	/// 
	/// positionanim　オブジェクト名orイメージ名　point　秒数
	/// 
	/// </summary>
	public class JobPositionAnim : JobSkitCommand
	{
		public JobPositionAnim() : base()
		{
		}
		public override void Start()
		{
			SkitObject skitObject = GetSkitObject(command.GetParamString(0, string.Empty));
			float duration;
			Vector2 position;
			if(command.param.Length == 4)
			{
				// Each coordinate defaults to the object's current value, so an omitted axis stays
				// where it is.
				position.x = command.GetParamFloat(1, skitObject.GetPosition().x);
				position.y = command.GetParamFloat(2, skitObject.GetPosition().y);
				duration = command.GetParamFloat(3, 1.0f);
			}
			else
			{
				string pointName = command.GetParamString(1, string.Empty);
				Transform pointTransform = GetPointTransform(pointName);
				// Only X and Y are taken from the point; MoveAnimation keeps the object's own Z.
				position = pointTransform.localPosition;
				duration = command.GetParamFloat(2, 1.0f);
			}
			skitObject.MoveAnimation(position,duration);
			InvokeEndCallback();
		}
		public override void Skip()
		{
		}
	}
}
