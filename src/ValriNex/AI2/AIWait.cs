/*
 * Holds the figure still by zeroing both move inputs on Start, and zeroes them again on Clear only
 * when it had been started.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex.AI2
{
	public class AIWait
	{
		AIWork work;

		public AIWait(AIWork w)
		{
			this.work = w;
		}

		public void Clear()
		{
			if(!this.isStarted)
			{
				return ;
			}
			this.isStarted = false;
			this.work.figure.horizontalMove = 0;
			this.work.figure.verticalMove = 0;
		}

		public void Start()
		{
			Log.Assert(!this.isStarted);
			this.isStarted = true;
			this.work.figure.horizontalMove = 0;
			this.work.figure.verticalMove = 0;
		}

		public bool isStarted
		{
			get;
			private set;
		}
	}
}
