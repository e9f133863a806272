namespace ValriNex {
using UnityEngine;

// ベクトルスプライン補間 for 敵のシューティングエディタ 旧AddonのSplineInterpolation.csがバグったので作った方.

public class SplineInterpolationVector3S
{
	// X,Y,Z.
	SplineInterpolationS xInterpolation;
	SplineInterpolationS yInterpolation;
	SplineInterpolationS zInterpolation;

	//
	// Constructor.
	// 
	public SplineInterpolationVector3S()
	{
		xInterpolation = new SplineInterpolationS();
		yInterpolation = new SplineInterpolationS();
		zInterpolation = new SplineInterpolationS();
	}
	

	//
	// API.
	//

	/// <summary>
	/// 補間情報をすべて削除する.
	/// </summary>
	public void Clear()
	{
		xInterpolation.Clear();
		yInterpolation.Clear();
		zInterpolation.Clear();
	}

	/// <summary>
	/// 補間情報をセットする.
	/// </summary>
	/// <param name="t">T.</param>
	/// <param name="v">V.</param>
	public void SetKey(float t, Vector3 v)
	{
		// Each axis gets its own spline, so every key is added to all three in the same order.
		xInterpolation.AddKey(t, v.x);
		yInterpolation.AddKey(t, v.y);
		zInterpolation.AddKey(t, v.z);
	}

	/// <summary>
	/// 補間情報から補間値を返す.
	/// </summary>
	/// <returns>The calc.</returns>
	/// <param name="t">T.</param>
	public Vector3 Calc(float t)
	{
		// The three axes are evaluated separately, so a call before any key is set returns
		// Vector3.zero.
		return new Vector3(xInterpolation.Calc(t), yInterpolation.Calc(t), zInterpolation.Calc(t));
	}
}
}
