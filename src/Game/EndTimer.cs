using System;
using UnityEngine;

namespace Game
{
	/// <summary>
	/// Counts down to a server date ("yyyy-MM-dd HH:mm:ss"): the tick action gets the seconds
	/// left at once and then every interval seconds while the component is enabled. The owner
	/// disables it when the time is up.
	/// </summary>
	public class EndTimer : MonoBehaviour
	{
		DateTime endTime;
		Action<int> onTick;
		float interval;
		float elapsed;

		public void SetTerm(string term, Action<int> ontick, float interval = 1f)
		{
			this.endTime = GameData.StringToDate(term);
			this.onTick = ontick;
			this.interval = interval;
			this.elapsed = 0f;
			this.enabled = true;
			this.Tick();
		}

		void Update()
		{
			if (this.onTick == null)
			{
				return;
			}
			this.elapsed += Time.unscaledDeltaTime;
			if (this.elapsed >= this.interval)
			{
				this.elapsed -= this.interval;
				this.Tick();
			}
		}

		void Tick()
		{
			int sec = (int)Math.Ceiling((this.endTime - GameData.GetNow()).TotalSeconds);
			this.onTick(sec);
		}
	}
}
