/*
 * Exposes quest progress time and its pause flag from Logic.status as an ITime.
 */
namespace ValriNex
{
	// クエスト進行時間
	public class ProgressTime : Prirerex.ITime
	{
		public ProgressTime(){}
		public float time{get{ return Logic.status.progressTime; }}
		public bool isPause{get{ return Logic.status.isPauseProgressTime; }}
	}
}
