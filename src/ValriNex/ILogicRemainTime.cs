namespace ValriNex {
	/// <summary>
	/// クエスト残り時間の取得先
	/// </summary>
	public interface ILogicRemainTime {
		/// <summary>残り時間(秒)</summary>
		float remainTime { get; }

		/// <summary>制限時間(秒)</summary>
		int limitTime { get; }
	}
}
