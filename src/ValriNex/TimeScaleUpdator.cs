using UnityEngine;

namespace ValriNex
{
	/// <summary>
	/// Keeps the engine time scale equal to the logic time scale, so animation and physics run at
	/// the play speed chosen for the logic.
	/// </summary>
	public class TimeScaleUpdator : MonoBehaviour
	{
		void Update()
		{
			if (Time.timeScale != Logic.logicTime.timeScale) {
				Time.timeScale = Logic.logicTime.timeScale;
			}
		}
	}
}
