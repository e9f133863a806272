namespace ValriNex {
using UnityEngine;

/// <summary>
/// ベクトルスプライン補間 for 弾幕 旧Addonのベクトルスプラインは壊れているのでそちらを使って下さい.
/// </summary>
public class SplineInterpolationVector2S
{
	// X,Y.
	SplineInterpolationS xInterpolation;
	SplineInterpolationS yInterpolation;
	
	//
	// Constructor.
	// 
	public SplineInterpolationVector2S()
	{
		// The S splines need keys added in frame order.
		xInterpolation = new SplineInterpolationS();
		yInterpolation = new SplineInterpolationS();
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
		xInterpolation.AddKey(t, v.x);
		yInterpolation.AddKey(t, v.y);
	}

	/// <summary>
	/// 補間情報から補間値を返す.
	/// </summary>
	/// <returns>The calc.</returns>
	/// <param name="frame">Frame.</param>
	public Vector2 Calc(float frame)
	{
		return new Vector2(xInterpolation.Calc(frame), yInterpolation.Calc(frame));
	}

	/// <summary>
	/// 指定フレーム場所の速度ベクトルが取得できます.
	/// </summary>
	public Vector2 TangentVector(int index)
	{
		// Reads tangents made by the last Calc, so Calc must have run since the last key change.
		var v = new Vector2(xInterpolation.Tangent(index), yInterpolation.Tangent(index));
		var l = v.magnitude;
		// A near-zero tangent gives Vector2.one, which is not unit length, instead of dividing by
		// zero.
		if( l <= 0.00001f )
		{
			return Vector2.one;
		}
		
		return v / v.magnitude;
	}

	/// <summary>
	/// 法線ベクトル取得.
	/// </summary>
	/// <returns>The normal.</returns>
	/// <param name="index">Index.</param>
	public Vector2 TangentNormal(int index)
	{
		var v = TangentVector(index);
		// Rotates the unit tangent 90 degrees counter-clockwise.
		return new Vector2(-v.y, v.x);
	}
}
}
