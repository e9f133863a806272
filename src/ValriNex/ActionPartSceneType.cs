namespace ValriNex {
	/// <summary>
	/// アクションパートで読み込むシーン. The name is the scene name.
	/// </summary>
	public enum ActionPartSceneType {
		ActionTitle,
		ActionSetting,
	}
}
