/*
 * Places a skit object instantly and stops any position tween. Exactly three parameters select
 * name, X and Y, each coordinate defaulting to its current value; any other count copies the local
 * X and Y of the reference point named in parameter 1. An unknown object or point throws.
 */
using UnityEngine;
namespace Game
{
	/// <summary>
	/// 座標設定
	/// 
	/// point指定
	/// 基準点オブジェクト(以下 point)から座標を取得し適用
	/// 
	/// setposition　オブジェクト名orイメージ名　point
	/// 
	/// 
	/// 座標値指定
	/// 指定した値を適用
	/// 
	/// setposition　オブジェクト名orイメージ名　座標Ｘ　座標Ｙ
	/// 
	/// </summary>
	public class JobSetPosition : JobSkitCommand
	{
		public JobSetPosition() : base()
		{
		}
		public override void Start()
		{
			SkitObject skitObject = GetSkitObject(command.GetParamString(0, string.Empty));
			Vector2 position;
			if(command.param.Length == 3)
			{
				position.x = command.GetParamFloat(1, skitObject.GetPosition().x);
				position.y = command.GetParamFloat(2, skitObject.GetPosition().y);
			}
			else
			{
				string pointName = command.GetParamString(1, string.Empty);
				Transform pointTransform = GetPointTransform(pointName);
				position = pointTransform.localPosition;
			}
			skitObject.SetPosition(position);
			InvokeEndCallback();
		}
		public override void Skip()
		{
		}
	}
}
