namespace ValriNex {
using UnityEngine;

/// <summary>
/// ベクトルスプライン補間
/// </summary>
public class SplineInterpolationVector2
{
	// X,Y.
	SplineInterpolation xInterpolation;
	SplineInterpolation yInterpolation;

	//
	// Constructor.
	// 
	public SplineInterpolationVector2()
	{
		// These use the sorted, dedup-keyed SplineInterpolation, unlike the S variants.
		xInterpolation = new SplineInterpolation();
		yInterpolation = new SplineInterpolation();		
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
	}

	/// <summary>
	/// 補間情報をセットする.
	/// </summary>
	/// <param name="t">T.</param>
	/// <param name="v">V.</param>
	public void AddKey(float t, Vector2 v)
	{
		// The key is split across both axes, so the two splines always hold the same frames.
		xInterpolation.AddKey(t, v.x);
		yInterpolation.AddKey(t, v.y);
	}
	
	/// <summary>
	/// 補間情報から補間値を返す.
	/// </summary>
	/// <returns>The calc.</returns>
	/// <param name="t">T.</param>
	public Vector2 Calc(float t)
	{
		// Each axis is clamped separately, past the ends as well.
		return new Vector2(xInterpolation.Calc(t), yInterpolation.Calc(t));
	}
}
}
