namespace ValriNex {
	/// <summary>
	/// State of a service. NotStart and Wait name the cleared state, from which a service may start.
	/// </summary>
	public enum ServiceStatus {
		None,
		NotStart = None,
		Wait = None,
		Ready,
		Game,
		End,
		SingleMCCE1,
	}
}
