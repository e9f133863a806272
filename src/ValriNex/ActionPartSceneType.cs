namespace ValriNex {
	/// <summary>
	/// Scenes the action part loads. The name is the scene name.
	/// </summary>
	public enum ActionPartSceneType {
		ActionTitle,
		ActionSetting,
	}
}
