using UnityEngine;

namespace Prirerex
{
	/// <summary>
	/// Measures the time since Start; it stops while paused and runs at timeScale.
	/// It reads Time.time, so within FixedUpdate it moves in fixed steps.
	/// </summary>
	public class MeasureTime : ITime
	{
		/// <summary>
		/// Time measured before the current section.
		/// </summary>
		float elapsedTime;

		/// <summary>
		/// Time.time when the current section started.
		/// </summary>
		float sectionStartTime;

		float mTimeScale;

		public MeasureTime()
		{
			mTimeScale = 1.0f;
			Clear();
		}

		/// <summary>
		/// Starts measuring from 0.
		/// </summary>
		public void Start()
		{
			elapsedTime = 0.0f;
			sectionStartTime = Time.time;
			isStart = true;
			isPause = false;
		}

		/// <summary>
		/// Stops and goes back to 0.
		/// </summary>
		public void Clear()
		{
			elapsedTime = 0.0f;
			sectionStartTime = 0.0f;
			isStart = false;
			isPause = false;
		}

		public void Pause()
		{
			if(isStart == false || isPause)
				return;

			CloseSection();
			isPause = true;
		}

		public void Resume()
		{
			if(isStart == false || isPause == false)
				return;

			sectionStartTime = Time.time;
			isPause = false;
		}

		public bool isStart{
			get;
			private set;
		}

		public bool isPause{
			get;
			private set;
		}

		/// <summary>
		/// Speed; a change applies from then on.
		/// </summary>
		public float timeScale{
			get{
				return mTimeScale;
			}
			set{
				if(isStart && isPause == false){
					CloseSection();
					sectionStartTime = Time.time;
				}
				mTimeScale = value;
			}
		}

		/// <summary>
		/// Time since Start.
		/// </summary>
		public float time{
			get{
				if(isStart == false)
					return 0.0f;

				if(isPause)
					return elapsedTime;

				return elapsedTime + (Time.time - sectionStartTime) * mTimeScale;
			}
		}

		/// <summary>
		/// Adds the time of the current section.
		/// </summary>
		void CloseSection()
		{
			elapsedTime += (Time.time - sectionStartTime) * mTimeScale;
		}
	}
}
