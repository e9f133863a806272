namespace ValriNex {
using UnityEngine;

// ベクトルスプライン補間.

public class SplineInterpolationVector3
{
	// X,Y,Z.
	SplineInterpolation xInterpolation;
	SplineInterpolation yInterpolation;
	SplineInterpolation zInterpolation;

	//
	// Constructor.
	// 
	public SplineInterpolationVector3()
	{
		// Each axis keeps its own sorted key table.
		xInterpolation = new SplineInterpolation();
		yInterpolation = new SplineInterpolation();
		zInterpolation = new SplineInterpolation();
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
		// Setting a frame that already exists overwrites that key on all three axes.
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
		// With no keys this returns Vector3.zero.
		return new Vector3(xInterpolation.Calc(t), yInterpolation.Calc(t), zInterpolation.Calc(t));
	}
}
}
