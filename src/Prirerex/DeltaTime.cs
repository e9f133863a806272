using UnityEngine;

namespace Prirerex
{
	/// <summary>
	/// Elapsed time on Time.time (scaled by timeScale).
	/// </summary>
	public class DeltaTime : IDeltaTime
	{
		float lastTime;

		public DeltaTime()
		{
			Clear();
		}

		public float UpdateDelta()
		{
			float now = Time.time;
			float delta = now - lastTime;
			lastTime = now;
			return delta;
		}

		public void Clear()
		{
			lastTime = Time.time;
		}
	}
}
