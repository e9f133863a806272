namespace ValriNex
{
	using System.Collections.Generic;
	using UnityEngine;

	/// <summary>
	/// A curve through points, read by the parameter t (one unit of t per point).
	/// </summary>
	public interface ISegment
	{
		void SetPoints(List<Vector3> points);

		Vector3 Calc(float t);
	}
}
