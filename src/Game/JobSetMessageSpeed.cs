/*
 * Sets the message typing speed. A missing parameter gives -1, which, like any value of zero or
 * less, restores the window's default speed.
 */
using UnityEngine;
namespace Game
{
	/// <summary>
	/// メッセージ文字送り速度を設定
	/// </summary>
	public class JobSetMessageSpeed : JobSkitCommand
	{
		public JobSetMessageSpeed() : base()
		{
		}
		public override void Start()
		{
			int value = command.GetParamInt(0, -1);
			skitRoot.skitMessage.typewriterSpeed = value;
			InvokeEndCallback();
		}
		public override void Skip()
		{
		}
	}
}
