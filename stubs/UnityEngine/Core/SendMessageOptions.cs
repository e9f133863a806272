// Stand-in for the Unity engine (UnityEngine.SendMessageOptions): a plain replacement so the game's scripts run outside Unity.
namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1,
	}
}
