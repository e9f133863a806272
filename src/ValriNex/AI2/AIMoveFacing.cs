/*
 * Holds horizontal input toward a facing with no end condition; only Clear releases it. Setting
 * targetFacing after Start changes the property alone, and the input stays as Start set it.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex.AI2
{
	public class AIMoveFacing
	{
		AIWork work;
		public AIMoveFacing(AIWork _work)
		{
			this.work = _work;
			this.isStarted = false;
			this.targetFacing = Facing.L;
		}

		public bool isStarted
		{
			get;
			private set;
		}
		public Facing targetFacing
		{
			get;
			set;
		}

		public void Clear()
		{
			if(this.isStarted)
			{
				this.work.figure.horizontalMove = 0;
				this.work.figure.verticalMove = 0;
			}
			this.isStarted = false;
		}

		public void Start(Facing facing)
		{
			Log.Assert(!this.isStarted);
			this.isStarted = true;
			this.targetFacing = facing;

			// 移動キー入力
			this.work.figure.horizontalMove = (int)this.targetFacing;
			this.work.figure.verticalMove = 0;
		}
	}
}
