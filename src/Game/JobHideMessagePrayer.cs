/*
 * Hides the message window's prayer portrait, if the window has one, and ends the job immediately.
 */
using UnityEngine;
namespace Game
{
	/// <summary>
	/// メッセージウインドウの祈り人を非表示にする
	/// </summary>
	public class JobHideMessagePrayer : JobSkitCommand
	{
		public JobHideMessagePrayer() : base()
		{	
		}
		public override void Start()
		{
			skitRoot.skitMessage.SetMessagePrayerVisible(false);
			InvokeEndCallback();
		}
		public override void Skip()
		{
		}
	}
}
