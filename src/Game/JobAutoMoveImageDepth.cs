/*
 * Sets the skit-wide flag that JobMessage checks before bringing the speaker's image to the top.
 * Any nonzero parameter turns it on, and zero turns it off.
 */
using UnityEngine;
namespace Game
{
	/// <summary>
	/// メッセージ発言時に、発言者を前に持ってくるかどうか
	/// </summary>
	public class JobAutoMoveImageDepth : JobSkitCommand
	{
		public JobAutoMoveImageDepth() : base()
		{
		}
		public override void Start()
		{
			int value = command.GetParamInt(0, 0);
			skitRoot.autoMoveImageDepthFlg = (value != 0);
			InvokeEndCallback();
		}
		public override void Skip()
		{
		}
	}
}
