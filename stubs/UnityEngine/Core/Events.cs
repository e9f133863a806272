// Stand-in for the Unity engine (UnityEngine.Events): a plain replacement so the game's scripts run outside Unity.
namespace UnityEngine.Events
{
	// A zero-argument callback, as the engine's event types take.
	public delegate void UnityAction();
}
