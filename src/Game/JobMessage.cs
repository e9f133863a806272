/*
 * Shows one line of dialogue and keeps the job running until the window raises onNextMessage,
 * which happens after the player presses past fully typed text. The speaker is looked up by name
 * among the loaded prayers.
 */
using UnityEngine;
namespace Game
{
	/// <summary>
	/// メッセージ表示
	/// message 喋っているやつの祈り人名 文言
	/// cv:もんだい　古戦場 ロードしたやつを参照		
	/// </summary>
	public class JobMessage : JobSkitCommand
	{
		public JobMessage() : base()
		{
		}
		public SkitMessage skitMessage
		{
			get
			{
				return skitRoot.skitMessage;
			}
		}
		public override void Start()
		{
			skitMessage.onNextMessage += this.OnNextMessage;
                   
			string cvName = command.GetParamString(0, string.Empty);
			string text = command.GetParamString(1, string.Empty);
			PRPrayerInfo pi;
			// An unknown name leaves pi null, so the message is shown without a portrait.
			skitRoot.loadPrayer.TryGetValue(cvName, out pi);
			if(skitRoot.autoMoveImageDepthFlg)
			{
				skitRoot.skitObjectParent.MoveImageDepthTop(pi);
			}
			skitMessage.Show(text, pi);
		}
		public override void Skip()
		{
			skitMessage.ShowSkip();
			// Both Skip and OnNextMessage unsubscribe, so later messages cannot end this job.
			skitMessage.onNextMessage -= this.OnNextMessage;
		}
		private void OnNextMessage()
		{
			skitMessage.onNextMessage -= this.OnNextMessage;
			InvokeEndCallback();
		}

	}     
}
