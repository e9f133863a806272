/*
 * Interpolates a scalar through keys with a cubic spline whose slopes at the first and last keys
 * are set to the slopes of the first and last segments. Keys are appended in call order, unsorted
 * and unmerged, and the segment search assumes ascending frames. At least two keys are needed, or
 * Calc returns 0. MakeTable solves for a slope pDash at each key, then stores cubic coefficients
 * b1 to b4 for each segment, which Calc evaluates after locating the segment.
 */
namespace ValriNex {
using UnityEngine;
using System.Collections.Generic;

// スプライン補間(高速化版).

public class SplineInterpolationS : ISplineInterpolation
{

	// 4次曲線用パラメータ.
	float[] b1;
	float[] b2;
	float[] b3;
	float[] b4;

	List<float> spPoints;
	List<float> spFrames;
	/// <summary>
	/// Starts false but AddKey and Clear set it, so the table is always built before a Calc with
	/// two keys.
	/// </summary>
	bool makeTableFlg;

	// 速度計算用配列.
	List<float> pDash;

	//
	// Constructor.
	//
	public SplineInterpolationS()
	{
		spPoints = new List<float>();
		pDash = new List<float>();
		spFrames = new List<float>();
		makeTableFlg = false;
	}

	//
	// API.
	//

	/// <summary>
	/// スプライン情報をクリアする.
	/// </summary>
	public void Clear()
	{
		spPoints.Clear();
		spFrames.Clear();
		pDash.Clear();
		makeTableFlg = true;
	}

	/// <summary>
	/// 基準点を追加する.
	/// </summary>
	/// <param name="frame">Frame.</param>
	/// <param name="point">Point.</param>
	public void AddKey(float frame, float point)
	{
		spFrames.Add(frame);
		spPoints.Add(point);
		makeTableFlg = true;
	}

	/// <summary>
	/// 変化値を取得.
	/// </summary>
	/// <param name="frame">Frame.</param>
	public float Calc(float frame)
	{
		if (spPoints.Count < 2) 
		{
			return 0f;
		}
		
		if (makeTableFlg) 
		{
			MakeTable();
		}

		int index;
		float tt;
		FrameToParameter(frame, out index, out tt);
		if( b4.Length <= index )
		{
			Prirerex.Log.Error("b4.length:{0} s:{1}", b4.Length, index);
		}
		// tt is in frames, not normalized: keys at 10 and 20 and frame 14 give tt 4 on segment 0.
		// Frames outside the key range use the first or last segment's cubic with tt past its
		// ends, so the curve keeps going instead of clamping.
		return b4[index] * tt * tt * tt + b3[index] * tt * tt + b2[index] * tt + b1[index];
	}

	//
	// Functions.
	//

	/// <summary>
	/// テーブル作成.
	/// </summary>
	private void MakeTable()
	{
		makeTableFlg = false;

		var spPoints_N = spPoints.Count;
	
		var d = new float[spPoints_N-1];
		var h = new float[spPoints_N-1];

		Prirerex.Util.ListResize(pDash, spPoints.Count);
		
		// 傾いている直線の時の微分値
		var end = spPoints_N - 1;
		// With keys (0,0) and (2,4) first, s is 2.
		var s = ( spPoints[1] - spPoints[0] ) / ( spFrames[1] - spFrames[0] );
		var e = ( spPoints[end] - spPoints[end-1] ) / ( spFrames[end] - spFrames[end-1] );

		//0行目と最終行(N-1行目)
		d[0] = s;
		h[0] = 0;
		
		for( int i=1; i < spPoints.Count-1; i++ ) 
		{
			var hi0 = spFrames[i] - spFrames[i-1];
			var hi1 = spFrames[i+1] - spFrames[i];
			
			var di = ( hi0*hi0*(spPoints[i+1]-spPoints[i]) + hi1*(hi1)*(spPoints[i]-spPoints[i-1]) ) *3f / (hi0*hi1);
			// Forward sweep of the tridiagonal system for the slopes: d holds the reduced
			// right-hand side and h the reduced upper coefficient for each row.
			d[i]=( di - hi1*d[i-1] )/( 2*(hi0+hi1)- hi1*h[i-1] );
			h[i] = hi0 /( 2 * ( hi0 + hi1 ) - hi1 * h[i-1] );  
		}
		pDash[spPoints.Count-1] = e;

		// Back substitution from the fixed end slope e yields every key's slope.
		for( int i = spPoints.Count - 2; i >= 0; i-- )
		{
			pDash[i] = d[i] - h[i] * pDash[i + 1];
		}
		
		b1 = new float[spPoints.Count-1];
		b2 = new float[spPoints.Count-1];
		b3 = new float[spPoints.Count-1];
		b4 = new float[spPoints.Count-1];

		//最後の1ブロック消しちゃう.
		for( int i = 0; i < spPoints.Count - 1; i++ ) 
		{
			var hi=spFrames[i+1]-spFrames[i];
			b1[i] = spPoints[i];
			b2[i] = pDash[i];
			// b1 to b4 are the Hermite-form coefficients, so each segment passes through both of
			// its keys with the solved slopes at each end.
			b3[i] = 3*( spPoints[i+1]-spPoints[i] )/( hi*hi ) -2*pDash[i] /hi -pDash[i+1]/hi;
			b4[i] = 2*( spPoints[i] - spPoints[i+1] )/( hi*hi*hi ) + pDash[i]/( hi*hi ) +pDash[i+1]/( hi*hi );
		}
	}

	/// <summary>
	/// キー情報を押されても速度を返すよ
	/// </summary>
	/// <returns>The tangent.</returns>
	/// <param name="k">keyindex.</param>
	public float Tangent(int k)
	{
		// pDash is only filled by MakeTable, so this reflects the keys as of the last Calc, and
		// after Clear it is empty until then.
		return pDash[k];
	}

	/// <summary>
	/// frameから4次曲線のパラメータを探す.
	/// </summary>
	private void FrameToParameter( float frame, out int s, out float tt ) 
	{
		int n, l = 0, r = spFrames.Count - 1;
		while( l < r ) 
		{
			n = ( l + r ) / 2;
			if( spFrames[n] < frame ) 
			{
				l = n + 1;
			}
			else
			{
				r = n;
			}
		}
		if( l > 0 ) 
		{
			l--;
		}
		
		// A frame equal to an interior key lands at the end of the previous segment, with tt equal
		// to that segment's full width.
		tt = frame - spFrames[l];
		s = l;
	}
}
}
