/*
 * Averages the frame rate over windows of at least 0.5 unscaled seconds and draws the last average
 * in a box; for example, 31 frames in 0.51 s show "FPS:60.8".
 */
using UnityEngine;

namespace Prirerex
{
	/// <summary>
	/// Debug display of the frame rate, averaged every 0.5 seconds.
	/// </summary>
	public class DebugFPS : MonoBehaviour
	{
		const float UpdateInterval = 0.5f;

		public Rect drawRect = new Rect(0f, 0f, 100f, 25f);

		float intervalTime;
		int intervalFrames;
		float fps;

		void Update()
		{
			intervalTime += Time.unscaledDeltaTime;
			intervalFrames++;

			if(intervalTime >= UpdateInterval)
			{
				fps = intervalFrames / intervalTime;
				intervalTime = 0f;
				intervalFrames = 0;
			}
		}

		void OnGUI()
		{
			GUI.Box(drawRect, string.Empty);
			GUI.Label(drawRect, string.Format("FPS:{0:f1}", fps));
		}
	}
}
