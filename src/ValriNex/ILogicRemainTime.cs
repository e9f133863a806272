namespace ValriNex {
	/// <summary>
	/// Where the quest's remaining time is read
	/// </summary>
	public interface ILogicRemainTime {
		/// <summary>Remaining time (seconds)</summary>
		float remainTime { get; }

		/// <summary>Time limit (seconds)</summary>
		int limitTime { get; }
	}
}
