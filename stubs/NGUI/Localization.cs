// Stand-in for NGUI (Localization): a plain replacement so the game's scripts run outside Unity.

/// <summary>The chosen language.</summary>
public static class Localization
{
	public static string language { get; set; }
}
