using UnityEngine;

namespace Prirerex
{
	/// <summary>
	/// Time since start-up, not scaled by timeScale.
	/// </summary>
	public class TimeRealTimeStartup : ITime
	{
		public float time{
			get{
				return Time.realtimeSinceStartup;
			}
		}

		public bool isPause{
			get{
				return false;
			}
		}
	}
}
