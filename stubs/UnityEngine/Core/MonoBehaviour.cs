// Stand-in for the Unity engine (UnityEngine.MonoBehaviour): a plain replacement so the game's scripts run outside Unity.
using System;
using System.Collections;

namespace UnityEngine
{
	// Base of the game's scripts: engine messages (Awake, Start, Update, ...) are found by name,
	// coroutines run on the PlayerLoop.
	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			return PlayerLoop.StartCoroutine(this, routine);
		}

		internal override void Deactivate()
		{
			// Coroutines end when the object goes inactive (not when only the script is disabled).
			PlayerLoop.StopCoroutines(this, c => true);
			base.Deactivate();
		}
	}
}
