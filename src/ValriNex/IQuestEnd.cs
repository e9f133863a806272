namespace ValriNex {
	/// <summary>
	/// Battle end controller
	/// </summary>
	public interface IQuestEnd {
	}
}
