namespace ValriNex {
	/// <summary>
	/// 戦闘終了コントローラ
	/// </summary>
	public interface IQuestEnd {
	}
}
