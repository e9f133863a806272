namespace ValriNex
{
	using System.Collections.Generic;
	using UnityEngine;

	/// <summary>
	/// The average of the last few vectors added (a moving average).
	/// </summary>
	public class CalcAverageVector3
	{
		private Queue<Vector3> values;
		private Vector3 sum;
		private int maxCount;

		public CalcAverageVector3(int count)
		{
			Prirerex.Log.Assert(count >= 1, "count:{0}", count);
			this.maxCount = count;
			this.values = new Queue<Vector3>(count);
			this.sum = Vector3.zero;
		}

		/// <summary>
		/// Adds a value; the oldest one drops out once count values are held.
		/// </summary>
		public void Add(Vector3 v)
		{
			if (this.values.Count >= this.maxCount) {
				this.sum -= this.values.Dequeue();
			}
			this.values.Enqueue(v);
			this.sum += v;
		}

		/// <summary>
		/// Zero until a value has been added.
		/// </summary>
		public Vector3 average
		{
			get
			{
				if (this.values.Count == 0) {
					return Vector3.zero;
				}
				return this.sum / this.values.Count;
			}
		}
	}
}
